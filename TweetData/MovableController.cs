/*
 * Lets the user drag attached Windows Forms controls to move them, or drag their edges and corners
 * to resize them. Attach subscribes this controller's mouse and paint handlers to a control. One
 * instance can serve many controls, because every event first points the shared Control property
 * at its sender. MouseDown snapshots the cursor, size and location and classifies the press point
 * with GetLocationKind. MouseMove then moves or resizes from those snapshots, or only sets the
 * cursor shape when no drag is active, and MouseUp ends the drag.
 */
using System;
using System.Collections;

using System.Drawing; // Point
using System.Windows.Forms; //Control

namespace TweetData
{
	public class MovableController
	{
		#region メンバー変数定義
		/// <summary>
		/// The control whose event is being handled; it is reassigned from the sender on every
		/// MouseDown and MouseMove, so it is not tied to one attached control.
		/// </summary>
		private Control _control;
		/// <summary>
		/// Width in pixels of the band along each edge where a press starts a resize instead of a
		/// move; corners are where two bands overlap.
		/// </summary>
		private int _resizingBorderWidth = 10;
		private Size _minimumSize = new Size(30,30);
		/// <summary>
		/// Drag flags set by MouseDown and cleared together by MouseUp; at most one is true during
		/// a drag, and all attached controls share them.
		/// </summary>
		private bool _isDraggingForResizing = false;
		private bool _isDraggingForMove = false;
		/// <summary>
		/// Snapshots taken at MouseDown; moves and several resize cases add the cursor's offset
		/// from CursorBeforeLocation to these.
		/// </summary>
		private Size _controlBeforeSize;
		private Point _controlBeforeLocation;
		private Point _cursorBeforeLocation;
		/// <summary>
		/// Controls currently wired to this controller; Attach keeps it free of duplicates, so each
		/// handler is subscribed once per control.
		/// </summary>
		private ArrayList _attachedControls = new ArrayList();
		/// <summary>
		/// Region chosen at MouseDown; it selects the resize branch for the whole drag, even if the
		/// cursor later leaves that region.
		/// </summary>
		private LocationKind _draggingKind;
		#endregion

		#region コンストラクタ
		public MovableController()
		{
		}
		#endregion

		#region プロパティ
		public int ResizingBorderWidth
		{
			get{ return _resizingBorderWidth;}
			set
			{
				// Zero or negative widths are rejected, since edge detection compares cursor
				// coordinates against this width.
				if(value <= 0)
				{
					throw new ArgumentOutOfRangeException("0 以下です。");
				}
				_resizingBorderWidth = value;
			}
		}

		public Size MinimumSize
		{
			get{ return _minimumSize;}
			set
			{
				// Each dimension must be at least three border widths, 30 with the default of 10,
				// so a control at minimum size still has two edge bands plus an inner strip where
				// a press starts a move.
				if(value.Height < ResizingBorderWidth * 3)
				{
					throw new ArgumentOutOfRangeException("Heightプロパティ が ResizingBorderWidth の 3 倍未満です。");
				}
				if(value.Width < ResizingBorderWidth * 3)
				{
					throw new ArgumentOutOfRangeException("Widthプロパティ が ResizingBorderWidth の 3 倍未満です。");
				}
				_minimumSize = value;
			}
		}

		private ArrayList AttachedControls
		{
			get{ return _attachedControls;}
		}
		private Control Control
		{
			get{ return _control;}
			set
			{
				// Handlers assign the event sender here, so a null sender raises
				// ArgumentNullException before any geometry is read.
				if(value == null)
				{
					throw new ArgumentNullException("null です。");
				}
				_control = value;
			}
		}

		private Point ControlBeforeLocation
		{
			get{ return _controlBeforeLocation;}
			set{ _controlBeforeLocation = value;}
		}

		private Size ControlBeforeSize
		{
			get{ return _controlBeforeSize;}
			set{ _controlBeforeSize = value;}
		}

		private Point CursorBeforeLocation
		{
			get{ return _cursorBeforeLocation;}
			set{ _cursorBeforeLocation = value;}
		}

		private LocationKind DraggingKind
		{
			get{ return _draggingKind;}
			set{ _draggingKind = value;}
		}

		private bool IsDraggingForResizing
		{
			get{ return _isDraggingForResizing;}
			set{ _isDraggingForResizing = value;}
		}

		private bool IsDraggingForMove
		{
			get{ return _isDraggingForMove;}
			set{ _isDraggingForMove = value;}
		}
		#endregion

		#region public メソッド
		public void Attach(Control anAttachingControl)
		{
			if(anAttachingControl == null)
			{
				throw new ArgumentNullException("null です。");
			}

			// Only the undersized dimension is enlarged: with a 30x30 minimum, 20x50 becomes
			// 30x50. IsUnderMinimumSize uses <=, so a size exactly at the minimum enters this
			// branch but is left unchanged.
			if(IsUnderMinimumSize(anAttachingControl.Size))
			{
				if(anAttachingControl.Size.Height < MinimumSize.Height)
				{
					anAttachingControl.Size = new Size(anAttachingControl.Width, MinimumSize.Height);
				}
				if(anAttachingControl.Size.Width < MinimumSize.Width)
				{
					anAttachingControl.Size = new Size(MinimumSize.Width , anAttachingControl.Height);
				}
			}

			// The Contains check stops a second Attach of the same control from subscribing the
			// handlers twice, which would handle each mouse event twice.
			if(!AttachedControls.Contains(anAttachingControl))
			{
				AttachedControls.Add(anAttachingControl);
				AttachControlEvent(anAttachingControl);
			}
		}

		public void Detach(Control aDetachingControl)
		{
			if(aDetachingControl == null)
			{
				throw new ArgumentNullException("null です。");
			}

			// Controls that were never attached are ignored. Removing handlers with new delegate
			// instances works because delegate equality compares target and method.
			if(AttachedControls.Contains(aDetachingControl))
			{
				AttachedControls.Remove(aDetachingControl);
				DetachControlEvent(aDetachingControl);
				// Clears any resize or move cursor that SetupCursor left on the control.
				aDetachingControl.Cursor = Cursors.Default;
			}
		}
		#endregion

		#region private メソッド
		private void AttachControlEvent(Control aTargetControl)
		{
			aTargetControl.MouseDown += new MouseEventHandler(this.AttachedControl_MouseDown);
			aTargetControl.MouseMove += new MouseEventHandler(this.AttachedControl_MouseMove);
			aTargetControl.MouseUp += new MouseEventHandler(this.AttachedControl_MouseUp);
			aTargetControl.Paint += new PaintEventHandler(this.AttachedControl_Paint);
		}

		private void DetachControlEvent(Control aTargetControl)
		{
			aTargetControl.MouseDown -= new MouseEventHandler(this.AttachedControl_MouseDown);
			aTargetControl.MouseMove -= new MouseEventHandler(this.AttachedControl_MouseMove);
			aTargetControl.MouseUp -= new MouseEventHandler(this.AttachedControl_MouseUp);
			aTargetControl.Paint -= new PaintEventHandler(this.AttachedControl_Paint);
		}
		
		/// <summary>
		/// Classifies a point in client coordinates. Corner tests run before edge tests, so a point
		/// inside two bands counts as a corner. With width 100 and border 10, (95,5) is UpperRight,
		/// (50,5) is Upper and (50,50) is Inner, which MouseDown treats as a move.
		/// </summary>
		private LocationKind GetLocationKind(Point aCursorLocation)
		{
			LocationKind kind;

			if((aCursorLocation.X <= 0 && Control.Width < aCursorLocation.X)
				|| (aCursorLocation.Y <= 0 && Control.Height < aCursorLocation.Y))
			{
				kind = LocationKind.Outer;
			}
			else if(aCursorLocation.X <= ResizingBorderWidth 
				&& aCursorLocation.Y <= ResizingBorderWidth)
			{
				kind = LocationKind.UpperLeft;
			}
			else if(Control.Width - ResizingBorderWidth <= aCursorLocation.X 
				&& aCursorLocation.Y <= ResizingBorderWidth)
			{
				kind = LocationKind.UpperRight;
			}
			else if(aCursorLocation.X <= ResizingBorderWidth 
				&& Control.Height - ResizingBorderWidth <= aCursorLocation.Y)
			{
				kind = LocationKind.LowerLeft;
			}
			else if(Control.Width - ResizingBorderWidth <= aCursorLocation.X 
				&& Control.Height - ResizingBorderWidth <= aCursorLocation.Y)
			{
				kind = LocationKind.LowerRight;
			}
			else if(aCursorLocation.Y <= ResizingBorderWidth)
			{
				kind = LocationKind.Upper;
			}
			else if(Control.Height - ResizingBorderWidth <= aCursorLocation.Y)
			{
				kind = LocationKind.Lower;
			}
			else if(aCursorLocation.X <= ResizingBorderWidth)
			{
				kind = LocationKind.Left;
			}
			else if(Control.Width - ResizingBorderWidth <= aCursorLocation.X)
			{
				kind = LocationKind.Right;
			}
			else
			{
				kind = LocationKind.Inner;
			}
			return kind;
		}

		private bool IsUnderMinimumSize(Size aControlSize)
		{
			// A size equal to the minimum counts as under it, so the clamping paths also run at
			// the exact minimum.
			if(aControlSize.Width <= MinimumSize.Width || aControlSize.Height <= MinimumSize.Height)
			{
				return true;
			}
			return false;
		}

		private void SetupCursor(LocationKind aLocationKind)
		{
			switch(aLocationKind)
			{
				case LocationKind.Upper:
				case LocationKind.Lower:
					// Each case assigns only when the shape differs, so the cursor is not set
					// again on every mouse move.
					if(Control.Cursor != Cursors.SizeNS)
					{
						Control.Cursor = Cursors.SizeNS;
					}
					break;
				case LocationKind.UpperRight:
				case LocationKind.LowerLeft:
					if(Control.Cursor != Cursors.SizeNESW)
					{
						Control.Cursor = Cursors.SizeNESW;
					}
					break;
				case LocationKind.Right:
				case LocationKind.Left:
					if(Control.Cursor != Cursors.SizeWE)
					{
						Control.Cursor = Cursors.SizeWE;
					}
					break;
				case LocationKind.LowerRight:
				case LocationKind.UpperLeft:
					if(Control.Cursor != Cursors.SizeNWSE)
					{
						Control.Cursor = Cursors.SizeNWSE;
					}
					break;
				case LocationKind.Inner:
					if(Control.Cursor != Cursors.SizeAll)
					{
						Control.Cursor = Cursors.SizeAll;
					}
					break;
				// Any other kind, such as Outer, falls back to the default arrow.
				default:
					Control.Cursor = Cursors.Default;
					break;
			}
		}

		/// <summary>
		/// Turns the cursor position into new bounds according to DraggingKind. Right, Lower and
		/// LowerRight keep the top-left fixed and add the cursor's offset from the press point to
		/// the size at MouseDown. For example, width 100, press X 95 and cursor X 105 give
		/// horiBallast -10 and width 110. The other cases also shift Location, so they use the
		/// overload that sets position and size together.
		/// </summary>
		private void ResizeControl(Point aCursorLocation)
		{
			int horiBallast;
			int vertBallast;
			Size size;
			Point location;
			switch(DraggingKind)
			{
				case LocationKind.Upper:
					vertBallast = CursorBeforeLocation.Y + aCursorLocation.Y;
					size = new Size(Control.Width, Control.Height - vertBallast);
					location = new Point(Control.Location.X, Control.Location.Y + vertBallast);
					ResizeControl(location, size);
					break;
				case LocationKind.UpperRight:
					vertBallast = CursorBeforeLocation.Y + aCursorLocation.Y;
					horiBallast = CursorBeforeLocation.X - aCursorLocation.X;
					size = new Size(ControlBeforeSize.Width - horiBallast, Control.Height - vertBallast);
					location = new Point(Control.Location.X, Control.Location.Y + vertBallast);
					ResizeControl(location, size);
					break;
				case LocationKind.Right:
					horiBallast = CursorBeforeLocation.X - aCursorLocation.X;
					size = new Size(ControlBeforeSize.Width - horiBallast, ControlBeforeSize.Height);
					ResizeControl(size);
					break;
				case LocationKind.LowerRight:
					horiBallast = CursorBeforeLocation.X - aCursorLocation.X;
					vertBallast = CursorBeforeLocation.Y - aCursorLocation.Y;
					size = new Size(ControlBeforeSize.Width - horiBallast, ControlBeforeSize.Height - vertBallast);
					ResizeControl(size);
					break;
				case LocationKind.Lower:
					vertBallast = CursorBeforeLocation.Y - aCursorLocation.Y;
					size = new Size(ControlBeforeSize.Width, ControlBeforeSize.Height - vertBallast);
					ResizeControl(size);
					break;
				case LocationKind.LowerLeft:
					vertBallast = CursorBeforeLocation.Y - aCursorLocation.Y;
					horiBallast = CursorBeforeLocation.X + aCursorLocation.X;
					size = new Size(Control.Width - horiBallast, ControlBeforeSize.Height - vertBallast);
					location = new Point(Control.Location.X + horiBallast, Control.Location.Y);
					ResizeControl(location, size);
					break;
				case LocationKind.Left:
					horiBallast = CursorBeforeLocation.X + aCursorLocation.X;
					size = new Size(Control.Width - horiBallast, Control.Height);
					location = new Point(Control.Location.X + horiBallast, Control.Location.Y);
					ResizeControl(location, size);
					break;
				case LocationKind.UpperLeft:
					vertBallast = CursorBeforeLocation.Y + aCursorLocation.Y;
					horiBallast = CursorBeforeLocation.X + aCursorLocation.X;
					size = new Size(Control.Width - horiBallast, Control.Height - vertBallast);
					location = new Point(Control.Location.X + horiBallast , Control.Location.Y + vertBallast);
					ResizeControl(location, size);
					break;
			}
			// Repaints after every case. Inner or Outer match no case, so those kinds only
			// refresh.
			Control.Refresh();
		}

		/// <summary>
		/// Applies a size for drags that keep the top-left corner fixed. Each dimension at or below
		/// the minimum is raised to it and the other is kept: a 30x30 minimum turns 25x60 into
		/// 30x60.
		/// </summary>
		private void ResizeControl(Size aNewSize)
		{
			if(IsUnderMinimumSize(aNewSize))
			{
				int newWidth, newHeight;
				newWidth = MinimumSize.Width;
				newHeight = MinimumSize.Height;
				if(MinimumSize.Width < aNewSize.Width)
				{
					newWidth = aNewSize.Width;
				}

				if(MinimumSize.Height < aNewSize.Height)
				{
					newHeight = aNewSize.Height;
				}
				Control.Size = new Size(newWidth, newHeight);
			}
			else
			{
				Control.Size = aNewSize;
			}
		}
	
		/// <summary>
		/// Applies position and size for drags that move the top or left edge. When the width is
		/// clamped, X is chosen so the right edge stays put: Left 100, Width 40 and minimum 30 give
		/// X 110, keeping the right edge at 140. UpperRight instead keeps the X from MouseDown, and
		/// LowerLeft keeps the Y from MouseDown when the height is clamped.
		/// </summary>
		private void ResizeControl(Point aNewLocation, Size aNewSize)
		{
			if(IsUnderMinimumSize(aNewSize))
			{
				int newWidth = aNewSize.Width;
				int newHeight = aNewSize.Height;
				int newX = aNewLocation.X;
				int newY = aNewLocation.Y;
				if(aNewSize.Width <= MinimumSize.Width)
				{
					newWidth = MinimumSize.Width;
					if(DraggingKind == LocationKind.UpperRight)
					{
						newX = ControlBeforeLocation.X;
					}
					else
					{
						newX = Control.Left + Control.Size.Width - MinimumSize.Width;
					}
				}

				if(aNewSize.Height <= MinimumSize.Height)
				{
					if(DraggingKind == LocationKind.LowerLeft)
					{
						newY = ControlBeforeLocation.Y;
					}
					else
					{
						newY = Control.Top + Control.Size.Height - MinimumSize.Height;
					}
					newHeight = MinimumSize.Height;
				}

				// SetBounds applies location and size in one call, instead of separate Location
				// and Size assignments that would each take effect on their own.
				Control.SetBounds(newX, newY, newWidth, newHeight, BoundsSpecified.All);
			}
			else
			{
				Control.SetBounds(aNewLocation.X, aNewLocation.Y, aNewSize.Width, aNewSize.Height, BoundsSpecified.All);
			}
		}

		/// <summary>
		/// Adds the cursor's offset from the press point to the stored location. Mouse coordinates
		/// are relative to the control, so after it moves the cursor sits at its grab point again.
		/// Storing the new location as the next base lets successive offsets add up: grab at
		/// (10,10) with the control at (100,100), cursor at (15,12), gives (105,102).
		/// </summary>
		private void MoveControl(Point aCursorLocation)
		{
			Control.Location = new Point(
				ControlBeforeLocation.X - (CursorBeforeLocation.X - aCursorLocation.X), 
				ControlBeforeLocation.Y - (CursorBeforeLocation.Y - aCursorLocation.Y));
			ControlBeforeLocation = Control.Location;
			Control.Refresh();
		}
		#endregion

		#region イベントハンドラ
		private void AttachedControl_MouseMove(object sender, MouseEventArgs e)
		{
			// The sender becomes the shared Control, so all geometry refers to the control under
			// the cursor.
			Control = (Control)sender;
			Point cursorLocation = new Point(e.X, e.Y);
			LocationKind locationKind = GetLocationKind(cursorLocation);

			// The cursor shape changes only when no drag is running, so it stays fixed during a
			// drag even when the cursor crosses regions.
			if(!IsDraggingForMove && !IsDraggingForResizing)
			{
				SetupCursor(locationKind);
			}

			if(IsDraggingForResizing)
			{
				ResizeControl(cursorLocation);
			}
			else if(IsDraggingForMove)
			{
				MoveControl(cursorLocation);
			}
			
		}

		private void AttachedControl_MouseDown(object sender, MouseEventArgs e)
		{
			Control = (Control)sender;
			// These snapshots must be in place before any move or resize, because MouseMove
			// computes from them.
			CursorBeforeLocation = new Point(e.X, e.Y);
			ControlBeforeSize = Control.Size;
			ControlBeforeLocation = Control.Location;

			DraggingKind = GetLocationKind(new Point(e.X, e.Y));
			// Every kind except Inner starts a resize, including Outer.
			switch(DraggingKind)
			{
				case LocationKind.Inner:
					IsDraggingForMove = true;
					break;
				default:
					IsDraggingForResizing = true;
					break;
			}
		}
		private void AttachedControl_MouseUp(object sender, MouseEventArgs e)
		{
			// Both flags are cleared, whichever attached control raised MouseUp.
			IsDraggingForResizing = false;
			IsDraggingForMove = false;
		}
		private void AttachedControl_Paint(object sender, PaintEventArgs e)
		{
			// Update makes the control repaint its invalidated area immediately.
			if(sender != null)
			{
				Control ctl = (Control)sender;
				ctl.Update();
			}
		}
		#endregion
	}
}
