/*
 * Builds and runs a page-setup dialog for the current entry of Definition.Pages. Show loads the
 * page's paper type, custom size, direction and margins into input boxes and check boxes, hooks
 * the shared Page_Menu items to MenuItem_Click, and opens Form_SetPage. Picking a menu item
 * updates the caption box and select_item, and the two check boxes act as a one-of-two direction
 * choice. On apply, Accept_Click stores the margins; when the type, size or direction differs from
 * what Show recorded, it deletes all elements, stores the new paper area and calls Set_Paper to
 * resize the design panels and rebuild the three bands. Closing the dialog unhooks the menu
 * handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using solteLix;

namespace R_6
{
    /// <summary>
    /// 系统纸张类型选择
    /// </summary>
    public class R6_PaperTypeBox
	{
		ConextDialog  Form_SetPage = new ConextDialog();		
		ConextCheckBox[] checkBox=new ConextCheckBox[2];		
		/// <summary>
		/// Index 0 shows the paper caption, 1 and 2 the custom width and height, and 3 to 6 the
		/// left, top, right and bottom margins in the order of the labels built below.
		/// </summary>
		ConextInputBox[] textBoxes=new ConextInputBox[7];
		/// <summary>
		/// Holds the Paper_Type index being chosen, where 0 means custom paper; Show and
		/// MenuItem_Click set it and Accept_Click stores it on the page.
		/// </summary>
		int    select_item=5;
		/// <summary>
		/// The caption and custom size captured when Show opens, which Accept_Click compares
		/// against to decide whether the page changed.
		/// </summary>
		string history_type="";
		int[]  history_size=new int[2];

		/// <summary>
		/// 显示纸型设置选择框
		/// </summary>
		/// <param name="type">1 : 对话框显示在窗体左下方</param>
		public void Show(int type)
		{
			string text;
			// Type 0 gets a fixed caption, and its stored custom size becomes the baseline. Any
			// other type builds its caption from the name and size tables, both indexed by
			// Paper_Type.
			if (Definition.Pages[Definition.Pcurrent].Paper_Type==0)
			{
				 text="自定义纸张";	
				 history_size[0]=Definition.Pages[Definition.Pcurrent].Paper_Custom[0];
				 history_size[1]=Definition.Pages[Definition.Pcurrent].Paper_Custom[1];
				 select_item=0;
			}
			else{
				text=Definition.Paper_Types[Definition.Pages[Definition.Pcurrent].Paper_Type]+", "+Definition.Paper_Size[Definition.Pages[Definition.Pcurrent].Paper_Type]+" 毫米" ;
				select_item=Definition.Pages[Definition.Pcurrent].Paper_Type;
			}
            history_type=text;

			PictureBoxEx pic_question=new PictureBoxEx();
			pic_question.Size=new Size(20,20);
			pic_question.Location=new Point(5,5);
			pic_question.Image=Resource._ptype;
			pic_question.BackColor=Color.Transparent;				
			Form_SetPage.form_panel.Controls.Add(pic_question);

			ConextLabel label_01=new ConextLabel();
			label_01.Put(Form_SetPage.form_panel,"纸张类型 - 改变纸型,将清除当前报表组件！",new Point(30,6)); 


			// Positions and widths run parallel to textBoxes: the wide first box holds the
			// caption, and the rest are four-digit numeric fields.
			Point[]   point=new Point[]{ new Point(20,36),new Point(120,65),new Point(265,65),
				new Point(42,137),new Point(112,137),new Point(182,137),new Point(252,137)};
            int[]     widths=new int[]{150,30,30,30,30,30,30};
						
			for(int i=0;i<7;i++){
				textBoxes[i]=new ConextInputBox();
				textBoxes[i].inputMode=InputMode.Digital;
                textBoxes[i].Length=4;
                textBoxes[i].SetName="Input_"+i;
				textBoxes[i].FontColor=Color.Salmon;
				textBoxes[i].backColor=Color.WhiteSmoke;
                textBoxes[i].Put(Form_SetPage.form_panel,new Size(widths[i],22),point[i]);
				textBoxes[i].SetTabIndex=i+99;

				// The caption box is read-only, and clicking it moves focus to the left-margin
				// box.
				if (i==0)
				{
					textBoxes[i].ReadOnly=true;
                    textBoxes[i].Length = 1024;
					textBoxes[i].Value=text;
					textBoxes[i].textBox.MouseDown+=new MouseEventHandler((s,e)=>
						{
							textBoxes[3].textBox.Focus();
						});
				}
				if (i==1 || i==2)
				{
					if (text=="自定义纸张")
					{
						textBoxes[i].Value = Definition.Pages[Definition.Pcurrent].Paper_Custom[i-1].ToString();
						textBoxes[i].Set_Enable(true);
					}
					else
					{
						textBoxes[i].Value = "";
						textBoxes[i].Set_Enable(false);
					}
				}
				if (i>2)
				{
					// Margin boxes get tab order 0 to 3, so tabbing starts there, while the other
					// boxes keep 99 and up.
					textBoxes[i].SetTabIndex=i-3;
					textBoxes[i].Value = Definition.Pages[Definition.Pcurrent].Paper_Margin[i-3].ToString();
				}
			}

			ConextTextBtn btn_selectPage=new ConextTextBtn();
			btn_selectPage.BackColor=Color.FromArgb(220,220,220);
			// The arrow button opens the shared page menu at the click point through
			// selectPage_Click.
			btn_selectPage.Put(Form_SetPage.form_panel,0,new Point(175,37),"◥",selectPage_Click,null,true,false);

            string[] label_str = { "自定义宽度(毫米)：","自定义高度(毫米)："};
			for(int i=0;i<2;i++)
			{
				ConextLabel label_raido=new ConextLabel();
				label_raido.foreColor=Color.FromArgb(95,95,95);
                label_raido.Put(Form_SetPage.form_panel, label_str[i], new Point(15 + i * 145, 65));			
			}
            string[] check_str = {"纵向","横向"};
			bool   inside=false;
			for(int i=0;i<2;i++)
			{ 
				checkBox[i]=new ConextCheckBox();
				checkBox[i].fontColor=Color.FromArgb(95,95,95);
				// With custom paper neither direction box starts checked; otherwise the box whose
				// index equals Paper_Direction does.
				if (text=="自定义纸张")  
					inside= false;
				else
				{
					if (i==Definition.Pages[Definition.Pcurrent].Paper_Direction) 
						inside= true;   
					else 
						inside= false;  
				}
				checkBox[i].Put(Form_SetPage.form_panel,inside,i,new Point(195+i*60,35),check_str[i],Check_Click,1);	
			}
					
			string[] btn_str = {"[      应用设置 ]","[      取消 ]"};
			Bitmap[] btn_image={Resource.apply,Resource.Cancel_};

			for(int i=0;i<2;i++)
			{
				PictureBoxEx pic=new PictureBoxEx();
				pic.Size=new Size(20,20);
				pic.Location=new Point(155+i*95,180);
				pic.Image=btn_image[i];
				Form_SetPage.form_panel.Controls.Add(pic);

                ConextTextBtn button = new ConextTextBtn();
				button.fontColor=Color.FromArgb(95,95,95);
				button.MenuColor=Color.Black;

				// Both buttons share Accept_Click, which casts the sender's Tag to int and runs
				// the apply branch only for 0.
				button.Put(Form_SetPage.form_panel,i,new Point(145+i*95,180),btn_str[i],Accept_Click,null,true,true);
			}
	
			ConextSpear cone_2=new ConextSpear();
			cone_2.Put(Form_SetPage.form_panel,308,new Point(5,95),Direction.Landscape,"");	

			PictureBoxEx pic_margin=new PictureBoxEx();
			pic_margin.Size=new Size(20,20);
			pic_margin.Location=new Point(15,110);
			pic_margin.Image=Resource.margin;
			pic_margin.BackColor=Color.Transparent;	
			Form_SetPage.form_panel.Controls.Add(pic_margin);

			ConextLabel label_02=new ConextLabel();
			label_02.Put(Form_SetPage.form_panel,"边距标志设置 ( 单位：像素 )",new Point(40,112)); 

            string[] labels_03 = { "左：", "顶：", "右：", "底：" };		
			for(int i=0;i<4;i++)
			{							 
				ConextLabel label_03=new ConextLabel();
				label_03.foreColor=Color.FromArgb(95,95,95);
				label_03.Put(Form_SetPage.form_panel,labels_03[i],new Point(15+i*70,137)); 
			}

			ConextSpear cone_3=new ConextSpear();
			cone_3.Put(Form_SetPage.form_panel,308,new Point(5,165),Direction.Landscape,""); 

			// Handlers are added to the shared page menu on every call to Show and removed again
			// when the dialog closes.
			foreach(ToolStripMenuItem item in R6_InitializeAuxMenu.Page_Menu.Items)
			{
				item.Click+=new EventHandler(MenuItem_Click);
			}

			// 报表区域坐标
			Point locate=new Point(Definition.FormPoint.X+105,Definition.FormPoint.Y+95);
			// Type 1 places the dialog near the lower left of the main form, 470 pixels above its
			// bottom edge; any other value offsets it from the form origin.
			if (type==1)						
				locate=new Point(Definition.FormPoint.X+8,Definition.FormPoint.Y+Definition.FormSize.Height-470);		
				
			Form_SetPage.Create(FormStartPosition.Manual,new Size(318,206),locate,FormSetPage_Close,0,true,true,0.97,"FormDialog");		
		}

		private void selectPage_Click(object sender, MouseEventArgs e )
		{
            Label label = (Label)sender;
            // The menu opens at the mouse position, converted from the clicked label's coordinates
            // to screen coordinates.
            R6_InitializeAuxMenu.Page_Menu.Show(label.PointToScreen(e.Location));
		}
			
		/// <summary>
		/// 关闭时移除纸型菜单事件
		/// </summary>
		private void FormSetPage_Close(object sender, FormClosedEventArgs e)
		{
			foreach(ToolStripMenuItem item in R6_InitializeAuxMenu.Page_Menu.Items)
			{
				// A new delegate for the same instance method compares equal to the one added in
				// Show, so this removes that subscription.
				item.Click-=new EventHandler(MenuItem_Click);
			}
		}

		/// <summary>
		/// 选择预设纸型
		/// </summary>
		private void MenuItem_Click(object sender, EventArgs e)
		{
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            textBoxes[0].Value = item.Text;
            // The item's Tag must hold an int Paper_Type index, and Tag 0 switches the dialog to
            // custom entry.
            select_item = (int)item.Tag;

			// 自定义
            if ((int)item.Tag == 0)
			{
				checkBox[0].Set(false);
				checkBox[1].Set(false);					
				checkBox[0].Enable=false;
				checkBox[1].Enable=false;	

				textBoxes[1].textBox.Focus();
				textBoxes[1].Set_Enable(true);
				textBoxes[2].Set_Enable(true);
			}
			else
			{
				textBoxes[1].Set_Enable(false);
				textBoxes[2].Set_Enable(false);
				textBoxes[1].Value="";
				textBoxes[2].Value="";
				checkBox[0].Enable=true;
				checkBox[1].Enable=true;
				// Leaving custom mode makes sure one direction is checked, defaulting to the first
				// box.
				if (!checkBox[0]._Select && !checkBox[1]._Select)
				{
                    checkBox[0].Set(true);
				}

				textBoxes[3].textBox.Focus();
			}						
		}

		private void Check_Click(object sender,EventArgs e)
		{
            Control con = (Control)sender;
			// Custom mode is detected from the caption text rather than select_item, and in that
			// mode both direction boxes stay disabled.
			if (textBoxes[0].Value=="自定义纸张")
			{
				checkBox[0].Enable=false;
				checkBox[1].Enable=false;					
			}
			else
			{
				// Keeps the boxes exclusive: the box whose index equals the clicked control's Tag
				// is checked, and the other is cleared.
				for(int i=0;i<2;i++)
				{	
                    if (i == (int)con.Tag)
						checkBox[i].Set(true);
					else
						checkBox[i].Set(false);
				}
			}
		}

		private void Accept_Click(object sender,EventArgs e)
		{
            Control con = (Control)sender;
			// Direction is 0 when the first box is checked and 1 otherwise, including when neither
			// is checked, as in custom mode.
			int direction=checkBox[0]._Select?0:1;

			// 应用设置
            if ((int)con.Tag == 0)
			{
				int x1=0,y1=0,x2=0,y2=0;
				// A margin box that does not parse is written as 0; the other boxes keep their values.
				int.TryParse(textBoxes[3].Value, out x1);
				int.TryParse(textBoxes[4].Value, out y1);
				int.TryParse(textBoxes[5].Value, out x2);
				int.TryParse(textBoxes[6].Value, out y2);

				Definition.Pages[Definition.Pcurrent].Paper_Margin[0]=x1;
				Definition.Pages[Definition.Pcurrent].Paper_Margin[1]=y1;
				Definition.Pages[Definition.Pcurrent].Paper_Margin[2]=x2;
				Definition.Pages[Definition.Pcurrent].Paper_Margin[3]=y2;

				if (textBoxes[0].Value == "自定义纸张" )  
				{
					// An empty custom size fills in 210 and 297 and returns without closing, so
					// apply can be pressed again. The margins above are already stored by then.
					if (textBoxes[1].Value=="" ||  textBoxes[2].Value=="")
					{
						textBoxes[1].Value="210";
						textBoxes[2].Value="297";
						return;
					}
					else
					{
						// Elements are deleted only when the entered size differs from the size
						// Show recorded. An unchanged size returns without closing the dialog.
						if (int.Parse(textBoxes[1].Value)!=history_size[0] ||
							int.Parse(textBoxes[2].Value)!=history_size[1])
							R6_Opertion.Delete_AllElement();
						else
						    return;
						// The size in millimetres is laid out at 96 pixels an inch, as the presets
						// are, with the same 13 + 126 added to the height as a portrait preset.
						int[] custom=new int[]{int.Parse(textBoxes[1].Value),int.Parse(textBoxes[2].Value)};
						Definition.Pages[Definition.Pcurrent].Paper_Type=0;
						Definition.Pages[Definition.Pcurrent].Paper_Custom=custom;
						// Example: 100 × 200 mm gives round(377.95) = 378 wide and round(755.91) +
						// 139 = 895 high.
						Definition.Pages[Definition.Pcurrent].Paper_Area=new Size((int)Math.Round(custom[0]*96/25.4),(int)Math.Round(custom[1]*96/25.4)+13+126);
					}
				}
				else 
				{
					// An unchanged preset type and direction only repaints the two panels and
					// returns, leaving the dialog open.
					if (history_type==textBoxes[0].Value && Definition.Pages[Definition.Pcurrent].Paper_Direction==direction &&
						Definition.Pages[Definition.Pcurrent].Paper_Type!=0)
					{
						Definition.Pages[Definition.Pcurrent].panel_DesignArea.Invalidate();
						Definition.Pages[Definition.Pcurrent].panel_Design.Invalidate();
						return;
					}
					else
						R6_Opertion.Delete_AllElement();

					Definition.Pages[Definition.Pcurrent].Paper_Type=select_item;
					Definition.Pages[Definition.Pcurrent].Paper_Direction=direction;
					// Paper_Pixel entries are split on the multiplication sign. For an entry such
					// as 800×1000, portrait gives 800 × 1139, and landscape swaps the two and adds
					// only 126, giving 1000 × 926.
					string[] s1=Definition.Paper_Pixel[select_item].Split(new string[]{"×"},StringSplitOptions.RemoveEmptyEntries);
					if (direction==0)
						Definition.Pages[Definition.Pcurrent].Paper_Area = new Size(int.Parse(s1[0]), int.Parse(s1[1]) + 13 + 126);
					else
						Definition.Pages[Definition.Pcurrent].Paper_Area = new Size(int.Parse(s1[1]),int.Parse(s1[0]) + 126);
				}

				string direct=direction==0?"纵向":"横向";
				// The page list caption is indexed by select_item, which is 0 for custom paper.
				R6_PageListManage.Paper_Attribute.Word=Definition.Pages[Definition.Pcurrent].Name+", "+Definition.Paper_Types[select_item]+","+direct;

				Set_Paper();
			}

			// Cancel comes straight here; apply arrives here only when no branch above returned
			// early.
			Form_SetPage.Form_Close();

		}


		/// <summary>
		/// 设置纸张样式及大小
		/// </summary>
		public static void Set_Paper()
		{
			((Panel)Definition.Pages[Definition.Pcurrent].panel_Design.Parent).VerticalScroll.Value=0;
			((Panel)Definition.Pages[Definition.Pcurrent].panel_Design.Parent).HorizontalScroll.Value=0;	
 
			Size size=Definition.Pages[Definition.Pcurrent].Paper_Area;
			// The design panel is the paper area plus 10 pixels on each side, matching the design
			// area's offset of (10,10) set below.
			Definition.Pages[Definition.Pcurrent].panel_Design.Size=new Size(size.Width+20,size.Height+20);	

			// The usable width is the form width less 218, and 20 more comes off when the panel is
			// taller than the form height less 202. The panel is centred in that width, or placed
			// at x 0 when wider. Example: a form width of 1200 gives 982, so a 900-wide panel of
			// fitting height goes to x (982-900)/2 = 41.
			int width=Definition.FormSize.Width-198-20;
			if (Definition.Pages[Definition.Pcurrent].panel_Design.Height>Definition.FormSize.Height-202)
				width-=20;
			int x = width<Definition.Pages[Definition.Pcurrent].panel_Design.Width?0 : (width-Definition.Pages[Definition.Pcurrent].panel_Design.Width)/2;

			Definition.Pages[Definition.Pcurrent].panel_Design.Location=new Point(x,0);
			Definition.Pages[Definition.Pcurrent].panel_DesignArea.Size=size;				
			Definition.Pages[Definition.Pcurrent].panel_DesignArea.Location=new Point(10,10);

			// Rebuilds three bands, each as wide as the design area: band 0 is 120 high at the
			// top, band 1 is 250 high from y 128, and band 2 covers the bottom 120 pixels of the
			// paper area.
			int bar_height=120;
			int bar_y=0;
			for(int i=0;i<3;i++)
			{
				if (i==0){
					bar_height=120;
					bar_y=0;}
				if (i==1){
					bar_height=250;
					bar_y=128;}
				if (i==2){
					bar_height=120;
					bar_y=size.Height-120;}

				Definition.BandObject band=new Definition.BandObject(){Band=i,Region=new Rectangle(0,bar_y,Definition.Pages[Definition.Pcurrent].panel_DesignArea.Width,bar_height)};
				Definition.Pages[Definition.Pcurrent].Band_Objects[i]=band;
			}

			Definition.Pages[Definition.Pcurrent].panel_DesignArea.Invalidate();
			Definition.Pages[Definition.Pcurrent].panel_Design.Invalidate();
			R6_ControlInfo.Info_SelectControlType();
			R6_ControlInfo.Info_SelectControlPoint();
		} 	
	}
}
