/*
 * Lets the user drag a WinForms control around inside its parent and resize it from its
 * bottom-right corner, and draws a dashed frame while the pointer hovers. Nothing reacts until
 * StartEventHandler hooks the mouse events of the control given to the constructor. MouseDown
 * chooses between resize (pointer in the 10-pixel corner square) and move, and stores the press
 * point. MouseMove then applies the change, and MouseUp ends it. MouseEnter and MouseLeave set the
 * hover flag that DrawResize reads, so the owner's painting code must call DrawResize for the
 * frame to show.
 */
using System;
using System.Windows.Forms ;
using System.Drawing ;
using System.Drawing.Drawing2D ;
using System.ComponentModel ;
namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Effects
{
	/// <summary>
	/// 鼠标移动改变大小效果类
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MoveResizeEffect
	{
		#region 事件和方法
		/// <summary>
		/// construction of MoveResizeEffect
		/// </summary>
		/// <param name="control">控件对象</param>
		public MoveResizeEffect( Control control )
		{
			// Both features start disabled, so every mouse handler except MouseUp ignores input
			// until EnableMove or EnableResize is set; the margin starts at 1 and the frame colour
			// at black.
			this.enableResize = false ;
			this.enableMove = false ;
			this.resize = false ;
			this.move = false ;
			this.hover = false ;
			this.control = control ;
			this.resizeMargin = 1 ;
			this.resizeColor = Color.Black ;
		}
		/// <summary>
		/// 增加事件处理
		/// </summary>
		/// <param name="control">控件对象</param>
		private void AddEventHandler( Control control )
		{
			//鼠标进入
			control.MouseEnter += new EventHandler( control_MouseEnter ) ;
			//鼠标离开
			control.MouseLeave += new EventHandler( control_MouseLeave ) ;
			//鼠标按下
			control.MouseDown += new MouseEventHandler( control_MouseDown ) ;
			//鼠标弹起
			control.MouseUp += new MouseEventHandler( control_MouseUp ) ;
			//鼠标移动
			control.MouseMove += new MouseEventHandler( control_MouseMove ) ;
		}

		/// <summary>
		/// 鼠标移动控制
		/// </summary>
		/// <param name="sender">控件象</param>
		/// <param name="e">事件参数</param>
		private void control_MouseMove(object sender, MouseEventArgs e)
		{
			// When neither feature is enabled, mouse moves are ignored entirely, including the
			// cursor hints below.
			if( this.enableMove == true || this.enableResize == true )
			{
				if( this.enableMove == true && this.move == true )
				{
					// The press point stays fixed while moving because e is relative to the
					// control, which moves with the pointer: with Bounds.X 50, a press at 5 and
					// the pointer now at 12, x = 50 - 5 + 12 = 57.
					int x = this.control.Bounds.X - this.mousePosition.X + e.X ;
					int y = this.control.Bounds.Y - this.mousePosition.Y + e.Y ;
					// Keeps the control from leaving the parent's left and top edges.
					if( x < 0 )
					{
						x = 0 ;
					}
					if( y < 0 )
					{
						y = 0 ;
					}
					// The position is clamped to the parent's size only when there is a parent.
					if( this.control.Parent != null )
					{
						// Pushes the control back so its right and bottom edges stay within the
						// parent's width and height.
						if( x + this.control.Width > this.control.Parent.Width )
						{
							x = this.control.Parent.Width - this.control.Width ;
						}
						if( y + this.control.Height > this.control.Parent.Height )
						{
							y = this.control.Parent.Height - this.control.Height ;
						}
					}
					// The old bounds are taken before moving and grown by 10 pixels on each side,
					// so the parent repaints the area the control leaves, including the hover
					// frame.
					Rectangle bound = this.control.Bounds ;
					bound.Inflate( 10 , 10 ) ;
					this.control.Bounds = new Rectangle( x , y , this.control.Width , this.control.Height ) ;
					if( this.control.Parent != null )
					{
						this.control.Parent.Invalidate( bound ) ;
					}
					this.control.Invalidate();
				}
				
				if( this.enableResize == true && this.resize == true)
				{
					Rectangle bound = this.control.Bounds ;
					bound.Inflate( 10 , 10 ) ;
					// Grows the size by the pointer's travel since the last event, then stores the
					// new point so each step adds only its own delta: width 100, last X 95 and new
					// X 98 give width 103.
					this.control.Size = new Size(this.control.Width - this.mousePosition.X + e.X,this.control.Height - this.mousePosition.Y + e.Y);
					this.mousePosition = e.Location ;
					if( this.control.Parent != null )
					{
						this.control.Parent.Invalidate( bound ) ;
					}
					this.control.Invalidate();
				}
				
				// Cursor hints are shown only while no drag is active, and only when the cursor is
				// still the default one.
				if( this.move == false && this.resize == false )
				{
					Point mp = e.Location ;
					// The resize zone is the square where X exceeds Width - 10 and Y exceeds
					// Height - 10; the rest of the control, including the right strip above that
					// square, counts as move.
					if( mp.X > this.control.Width - 10 )
					{
						if( e.Location.Y > this.control.Height -10 )
						{
							if(this.enableResize && System.Windows.Forms.Cursor.Current == Cursors.Default)
							{
								System.Windows.Forms.Cursor.Current = Cursors.SizeNWSE ;
							}
						}
						else if(this.enableMove && System.Windows.Forms.Cursor.Current == Cursors.Default)
						{
							System.Windows.Forms.Cursor.Current = Cursors.SizeAll ;
						}
					}
					else if(this.enableMove && System.Windows.Forms.Cursor.Current == Cursors.Default)
					{
						System.Windows.Forms.Cursor.Current = Cursors.SizeAll ;
					}
				}
			}
		}

		/// <summary>
		/// 鼠标放开
		/// </summary>
		/// <param name="sender">控件对象</param>
		/// <param name="e">事件参数</param>
		private void control_MouseUp(object sender, MouseEventArgs e)
		{
			// Clears both drag states whichever features are enabled, then repaints.
			this.resize = false ;
			this.move = false ;
			this.control.Invalidate() ;
		}

		/// <summary>
		/// 鼠标点下
		/// </summary>
		/// <param name="sender">控件对象</param>
		/// <param name="e">事件参数</param>
		private void control_MouseDown(object sender, MouseEventArgs e)
		{
			if( this.enableMove == true || this.enableResize == true )
			{			
				//判断改变大小还是移动
				Point mp = e.Location ;
				// Same corner test as MouseMove, so the cursor hint matches the action the press
				// starts; with resizing disabled, a press in the corner starts neither drag.
				if( mp.X > this.control.Width - 10 )
				{
					if( e.Location.Y > this.control.Height -10 )
					{
						if( this.enableResize == true )
						{
							resize = true ;
						}
					}
					else
					{
						if( this.enableMove == true )
						{
							move = true ;
						}
					}
				}
				else
				{
					if( this.enableMove == true )
					{
						move = true ;
					}
				}

				//记录鼠标点击位置
				this.mousePosition = e.Location ;
				
				//刷新控件绘制
				this.control.Invalidate() ;
			}
		}
		/// <summary>
		/// 鼠标离开按钮
		/// </summary>
		/// <param name="sender">控件对象</param>
		/// <param name="e">事件参数</param>
		private void control_MouseLeave(object sender, EventArgs e)
		{
			if( this.enableMove == true || this.enableResize == true )
			{			
				// Turning hover off makes DrawResize skip the frame on the repaint requested next.
				this.hover = false ;
				this.control.Invalidate() ;
			}
		}

		/// <summary>
		/// 绘制控件改变大小框
		/// </summary>
		/// <param name="graphics">Graphics对象</param>
		/// <param name="bound">绘制边框</param>
		public void DrawResize( Graphics graphics , Rectangle bound )
		{
			// The frame is drawn only while the pointer is over the control and resizing is
			// enabled. bound is a copy, so shrinking it by the margin leaves the caller's
			// rectangle unchanged: 0,0,100,50 with margin 1 becomes 1,1,98,48.
			if( this.hover == true && this.enableResize == true )
			{
				//调整绘制区域的大小
				bound.Inflate( - this.resizeMargin , - this.resizeMargin ) ;
				using( Pen pen = new Pen( this.resizeColor ) )
				{
					using( Brush brush = new SolidBrush( this.resizeColor ) )
					{
						pen.Width = 1.0F ;   //设定边框的厚度
						pen.LineJoin = LineJoin.Round ; //设定连接处的形状
						pen.DashStyle = DashStyle.DashDot ; //设定线形
						graphics.SmoothingMode = SmoothingMode.None ;
						//绘制改变大小的效果
						graphics.DrawRectangle( pen , bound ) ;
						// The 5x5 handle starts 3 pixels before the frame's bottom-right corner,
						// so it straddles that corner: at 96,46 for the example above.
						graphics.FillRectangle( brush , new Rectangle( bound.X + bound.Width - 3 , bound.Y + bound.Height - 3 , 5 , 5 )) ;
					}
				}
			}
		}
		/// <summary>
		/// 鼠标进入控件
		/// </summary>
		/// <param name="sender">控件对象</param>
		/// <param name="e">事件参数</param>
		private void control_MouseEnter(object sender, EventArgs e)
		{
			if( this.enableMove == true || this.enableResize == true )
			{			
				this.hover = true ;
				this.control.Invalidate() ;
			}
		}
		/// <summary>
		/// 启动事件
		/// </summary>
		public void StartEventHandler()
		{
			// Hooks the five mouse handlers onto the control passed to the constructor; until this
			// runs, none of the state flags change.
			AddEventHandler( this.control ) ;
		}
		#endregion

		#region 属性值
		private bool enableResize ;			//是否可以改变大小
		/// <summary>
		/// 改变大小
		/// </summary>
		[Browsable(true) , DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool EnableResize
		{
			get
			{
				return this.enableResize ;
			}
			set
			{
				enableResize = value ;
			}
		}
		private bool enableMove ;			//是否可以移动
		/// <summary>
		/// 移动
		/// </summary>
		[Browsable(true) , DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool EnableMove
		{
			get
			{
				return this.enableMove ;
			}
			set
			{
				enableMove = value ;
			}
		}
		/// <summary>
		/// Set only by MouseDown and cleared by MouseUp; the Resize property exposes it read-only.
		/// </summary>
		private bool resize ;				//是否正在被改变大小的状态
		/// <summary>
		/// 改变大小
		/// </summary>
		[Browsable(true) , DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Resize
		{
			get
			{
				return this.resize ;
			}
		}
		/// <summary>
		/// Set only by MouseDown and cleared by MouseUp; the Move property exposes it read-only.
		/// </summary>
		private bool move ;					//是否正在被移动的状态
		/// <summary>
		/// 移动
		/// </summary>
		[Browsable(true) , DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Move
		{
			get
			{
				return this.move ;
			}
		}
		private bool hover ;				//鼠标是否滑过控件
		/// <summary>
		/// In the control's client coordinates: the press point while moving, and the latest
		/// pointer point while resizing.
		/// </summary>
		private Point mousePosition ;		//鼠标位置
		private int resizeMargin ;			//边距宽(0~10)
		/// <summary>
		/// 边距宽(0~10)
		/// </summary>
		[Browsable(true) , DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int ResizeMargin
		{
			get
			{
				return this.resizeMargin ;
			}
			set
			{
				resizeMargin = value ;
				// Out-of-range values are clamped rather than rejected: 15 becomes 10 and -2
				// becomes 0.
				if(resizeMargin < 0 )
				{
					resizeMargin =0 ;
				}
				if(resizeMargin > 10)
				{
					resizeMargin =10;
				}
			}
		}
		private Color resizeColor ;			//改变大小框的颜色
		/// <summary>
		/// 改变大小框的颜色
		/// </summary>
		[Browsable(true) , DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ResizeColor
		{
			get
			{
				return this.resizeColor ;
			}
			set
			{
				resizeColor = value ;
			}
		}
		private Control control ;			//控件对象
		#endregion
		
	}
}
