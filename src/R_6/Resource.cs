/*
 * Hands out Bitmap images by name through a ResourceManager subclass that draws the images instead
 * of reading a resource file. Each public property passes its own name to Get, which asks the
 * manager. The manager accepts a name only if Resource declares a property with that name, or if
 * the name is table_1 through table_8. It rejects every other name with null, and it keeps
 * whatever it draws, keyed by name, for later calls.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace R_6
{
    /// <summary>
    /// The program's images by name. The art itself is not part of the source, so each name
    /// yields a blank 20×20 placeholder with a thin frame, made once and kept.
    /// </summary>
    public static class Resource
    {
        /// <summary>
        /// Overriding both GetObject overloads means that lookups through ResourceManager never
        /// reach a resource file.
        /// </summary>
        private class PlaceholderManager : ResourceManager
        {
            /// <summary>
            /// The keys use the default ordinal comparer, so the match is case-sensitive. For
            /// example, "cancel" and "Cancel_" are separate entries.
            /// </summary>
            private readonly Dictionary<string, Bitmap> images = new Dictionary<string, Bitmap>();

            /// <summary>
            /// Forwards with a null culture, so both overloads share one cache.
            /// </summary>
            public override object GetObject(string name)
            {
                return GetObject(name, null);
            }
            /// <summary>
            /// The culture is ignored, so every culture gets the same image.
            /// </summary>
            public override object GetObject(string name, CultureInfo culture)
            {
                Bitmap image;
                // The cache is checked first, so every caller gets the same Bitmap instance for a
                // name; Resource.apply in both dialogs is one object.
                if (images.TryGetValue(name, out image)) return image;
                // Worked case: "table_3" has length 7 and its seventh char '3' lies in '1'..'8',
                // so it passes. "table_9" and "table_10" fail this test, while "table_s" passes at
                // the next line through its property.
                bool table = name.StartsWith("table_") && name.Length == 7 && name[6] >= '1' && name[6] <= '8';
                // GetProperty with default binding finds public static properties by exact,
                // case-sensitive name. Names with no such property return null without being
                // cached, so each later request repeats the reflection check.
                if (!table && typeof(Resource).GetProperty(name) == null) return null;
                // The frame spans pixels 2 to 17 on both axes, leaving a 2 px margin inside the
                // 20×20 image.
                image = new Bitmap(20, 20);
                using (Graphics g = Graphics.FromImage(image))
                    g.DrawRectangle(Pens.Silver, 2, 2, 15, 15);
                // The image is stored only after drawing, so only accepted names enter the cache.
                images[name] = image;
                return image;
            }
        }

        /// <summary>
        /// Created once with the type and public, so other code can call GetObject directly, for
        /// example for the table_N names, which have no property here.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new PlaceholderManager();

        /// <summary>
        /// The cast yields null for rejected names. Every property below passes its own name, and
        /// that name always passes the reflection check, so the properties themselves never return
        /// null.
        /// </summary>
        private static Bitmap Get(string name)
        {
            return (Bitmap)ResourceManager.GetObject(name);
        }

        /// <summary>
        /// nameof ties each key to its property's name. Renaming a property renames its key and
        /// keeps it accepted, since the reflection check looks up the same name.
        /// </summary>
        public static Bitmap Cancel_ => Get(nameof(Cancel_));
        public static Bitmap ColorDialog => Get(nameof(ColorDialog));
        public static Bitmap Paste_paper => Get(nameof(Paste_paper));
        public static Bitmap Save_a => Get(nameof(Save_a));
        public static Bitmap _ptype => Get(nameof(_ptype));
        public static Bitmap a_bot => Get(nameof(a_bot));
        public static Bitmap a_center => Get(nameof(a_center));
        public static Bitmap a_left => Get(nameof(a_left));
        public static Bitmap a_right => Get(nameof(a_right));
        public static Bitmap a_top => Get(nameof(a_top));
        /// <summary>
        /// The apply and Cancel_ images sit beside the dialogs' apply and cancel buttons.
        /// </summary>
        public static Bitmap apply => Get(nameof(apply));
        public static Bitmap background => Get(nameof(background));
        public static Bitmap band_pb => Get(nameof(band_pb));
        public static Bitmap band_pd => Get(nameof(band_pd));
        public static Bitmap band_pt => Get(nameof(band_pt));
        public static Bitmap before => Get(nameof(before));
        public static Bitmap botmost => Get(nameof(botmost));
        public static Bitmap brush => Get(nameof(brush));
        /// <summary>
        /// This key differs from Cancel_ only in case and underscore, so the two are separate
        /// cached images.
        /// </summary>
        public static Bitmap cancel => Get(nameof(cancel));
        public static Bitmap check => Get(nameof(check));
        public static Bitmap child => Get(nameof(child));
        public static Bitmap clear_search => Get(nameof(clear_search));
        public static Bitmap close => Get(nameof(close));
        public static Bitmap code => Get(nameof(code));
        public static Bitmap copy => Get(nameof(copy));
        public static Bitmap copy_paper => Get(nameof(copy_paper));
        public static Bitmap cut => Get(nameof(cut));
        public static Bitmap data_set => Get(nameof(data_set));
        public static Bitmap datalink => Get(nameof(datalink));
        public static Bitmap datapool => Get(nameof(datapool));
        public static Bitmap def => Get(nameof(def));
        public static Bitmap del => Get(nameof(del));
        public static Bitmap del_bat => Get(nameof(del_bat));
        public static Bitmap delall => Get(nameof(delall));
        public static Bitmap delpage => Get(nameof(delpage));
        public static Bitmap dzi => Get(nameof(dzi));
        public static Bitmap effect => Get(nameof(effect));
        public static Bitmap field => Get(nameof(field));
        public static Bitmap field_s => Get(nameof(field_s));
        public static Bitmap func => Get(nameof(func));
        public static Bitmap help => Get(nameof(help));
        public static Bitmap img => Get(nameof(img));
        public static Bitmap info => Get(nameof(info));
        public static Bitmap intab => Get(nameof(intab));
        public static Bitmap logo => Get(nameof(logo));
        public static Bitmap margin => Get(nameof(margin));
        public static Bitmap maximize => Get(nameof(maximize));
        public static Bitmap mcode => Get(nameof(mcode));
        public static Bitmap menu_band => Get(nameof(menu_band));
        public static Bitmap minimize => Get(nameof(minimize));
        public static Bitmap mouse => Get(nameof(mouse));
        public static Bitmap newfile => Get(nameof(newfile));
        public static Bitmap newpage => Get(nameof(newpage));
        public static Bitmap next => Get(nameof(next));
        public static Bitmap open => Get(nameof(open));
        public static Bitmap open_link => Get(nameof(open_link));
        public static Bitmap p_bottom => Get(nameof(p_bottom));
        public static Bitmap p_next => Get(nameof(p_next));
        public static Bitmap p_pri => Get(nameof(p_pri));
        public static Bitmap p_top => Get(nameof(p_top));
        public static Bitmap pagecode => Get(nameof(pagecode));
        public static Bitmap parea => Get(nameof(parea));
        public static Bitmap past => Get(nameof(past));
        public static Bitmap pdoc => Get(nameof(pdoc));
        public static Bitmap pg_num => Get(nameof(pg_num));
        public static Bitmap pgalign => Get(nameof(pgalign));
        public static Bitmap print => Get(nameof(print));
        public static Bitmap printtype => Get(nameof(printtype));
        public static Bitmap prview => Get(nameof(prview));
        public static Bitmap ptype => Get(nameof(ptype));
        public static Bitmap ready => Get(nameof(ready));
        public static Bitmap redo => Get(nameof(redo));
        public static Bitmap redu => Get(nameof(redu));
        public static Bitmap rest => Get(nameof(rest));
        public static Bitmap save => Get(nameof(save));
        public static Bitmap search => Get(nameof(search));
        public static Bitmap search_down => Get(nameof(search_down));
        public static Bitmap search_up => Get(nameof(search_up));
        public static Bitmap service => Get(nameof(service));
        public static Bitmap service_m => Get(nameof(service_m));
        /// <summary>
        /// Drawn in the header of the band-height dialog.
        /// </summary>
        public static Bitmap set_band => Get(nameof(set_band));
        public static Bitmap setbat => Get(nameof(setbat));
        public static Bitmap setbot => Get(nameof(setbot));
        public static Bitmap setcolor => Get(nameof(setcolor));
        public static Bitmap setleft => Get(nameof(setleft));
        public static Bitmap setright => Get(nameof(setright));
        public static Bitmap settop => Get(nameof(settop));
        public static Bitmap shape => Get(nameof(shape));
        public static Bitmap showline => Get(nameof(showline));
        public static Bitmap socket => Get(nameof(socket));
        public static Bitmap spear => Get(nameof(spear));
        public static Bitmap sql_cmd => Get(nameof(sql_cmd));
        public static Bitmap table_s => Get(nameof(table_s));
        public static Bitmap tablebase => Get(nameof(tablebase));
        public static Bitmap test => Get(nameof(test));
        public static Bitmap test2 => Get(nameof(test2));
        /// <summary>
        /// Drawn in the header of the line-style dialog.
        /// </summary>
        public static Bitmap thick => Get(nameof(thick));
        public static Bitmap topmose => Get(nameof(topmose));
        public static Bitmap txt_left => Get(nameof(txt_left));
        public static Bitmap txt_right => Get(nameof(txt_right));
        public static Bitmap txtbox => Get(nameof(txtbox));
        public static Bitmap winclose => Get(nameof(winclose));
        public static Bitmap zmenu => Get(nameof(zmenu));
        public static Bitmap zoom => Get(nameof(zoom));
        public static Bitmap zoom_flag => Get(nameof(zoom_flag));
    }
}
