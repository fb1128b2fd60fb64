using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Diagnostics;

namespace MailMigrationWizard
{
    /// <summary>
    /// Derived <see cref="Panel"/>
    /// </summary>
    ///
    /// This panel lets its top-level parent be moved by dragging, and stores border color and curved edge settings
    public class MovablePanel : Panel
    {
        /// <summary>
        /// variable used to store the parent control
        /// </summary>
        private Control m_parent = null;

        /// <summary>
        /// variable used to stpre the point in which panel is pressed with mouse.
        /// </summary>
        private Point PanelMouseDownLocation = new Point();

        /// <summary>
        /// variable used to enable Double Bufferring
        /// </summary>
        private Boolean isDoubleBuffer = false;

        public bool DoubleBuffer
        {
            get => isDoubleBuffer;
            set
            {
                isDoubleBuffer = value;
                // AllPaintingInWmPaint and OptimizedDoubleBuffer are switched together, so turning
                // the property off also clears both styles, including any set elsewhere.
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, isDoubleBuffer);
            }
        }

        /// <summary>
        /// variable to store the value of moveable
        /// </summary>
        internal bool m_movable = false;

        /// <summary>
        /// variable to store whether the edges are curved
        /// </summary>
        public bool f_blnCurvedge;

        /// <summary>
        /// variable to store the border color of the panel
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderColor panelBorderColor;

        /// <summary>
        /// Creates an instance of the <see cref="MovablePanel"/> class with default constructor
        /// </summary>
        public MovablePanel()
            : base()
        {
        }

                /// <summary>
        /// Accepts a value from an enum 
        /// </summary>
        ///
        /// <remarks>
        /// Used to store the border color of the panel
        /// </remarks>
        public BorderColor PanelBorderColor
        {
            get => panelBorderColor;
            set => panelBorderColor = value;
        }

        /// <summary>
        /// This only changes the flag; an ancestor cached earlier stays cached, and dragging stops
        /// because OnMouseMove checks the flag again.
        /// </summary>
        public bool Movable
        {
            get { return m_movable; }
            set { m_movable = value; }
        }

        /// <summary>
        /// This only stores the value; nothing in this class reads it when painting.
        /// </summary>
        [Browsable(true)]
        public bool IsCurledEdge
        {
            get
            {
                return f_blnCurvedge;
            }
            set
            {
                f_blnCurvedge = value;
            }
        }

        /// <summary>
        /// Caches the top-level ancestor and records the left-button grab point when dragging is enabled.
        /// </summary>
        ///
        /// <remarks>
        /// Raises the MouseDown event.
        /// </remarks>
        ///
        /// <param name="p_mouseEventArgs">MouseEventArgs data that occur during Mouse Down</param>
        protected override void OnMouseDown(MouseEventArgs p_mouseEventArgs)
        {

            // raise the MouseDown event.
            base.OnMouseDown(p_mouseEventArgs);

            // When dragging is off, no ancestor is cached and the grab point stays unchanged, so
            // OnMouseMove has nothing to act on.
            if (m_movable == true)
            {
                // The top-level ancestor is looked up once and then cached, so a panel that is
                // re-parented after the first press still moves the old ancestor.
                if (null == m_parent)
                    // get the first parent that has no parents (the top-level control)
                    getParentForm(Parent);

                // Only a left press records the grab point; OnMouseMove also requires the left
                // button, so other buttons never move the window.
                if (p_mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
                    PanelMouseDownLocation = p_mouseEventArgs.Location;
            }
        }

        /// <summary>
        /// Get parent control till null
        /// </summary>
        ///
        /// <param name="p_control">Control data type that denotes the parent control</param>
        private void getParentForm(Control p_control)
        {
            if (p_control != null)
            {
                if (p_control.Parent != null)
                {
                    // Walks up to the outermost ancestor, which is the control that gets moved; if
                    // the first control passed in is null, nothing is stored and dragging stays
                    // off.
                    getParentForm(p_control.Parent);
                }
                else
                {
                    m_parent = p_control;
                }
            }
        }

        /// <summary>
        /// moves the top-level parent when mouse move operation occurs.
        /// </summary>
        ///
        /// <param name="p_mouseEventArgs">MouseEventArgs data</param>
        protected override void OnMouseMove(MouseEventArgs p_mouseEventArgs)
        {
            // check if the left button is pressed and it has a parent (it can be moved)
            if (p_mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left && m_parent != null)
            {
                // check if the container is movable
                if (m_movable == true)
                {
                    // moving in x axis - get all back to original point and add new x direction
                    m_parent.Left += (p_mouseEventArgs.X - PanelMouseDownLocation.X);

                    // moving in y axis - get all back to original point and add new y direction
                    m_parent.Top += (p_mouseEventArgs.Y - PanelMouseDownLocation.Y);
                }
            }
            // raise the MouseMove event.
            base.OnMouseMove(p_mouseEventArgs);
        }
        public enum BorderColor
        {
            /// <summary>
            /// Default is the first member, so a new panel reports Default until a colour is set.
            /// </summary>
            Default, Black, Red, Blue, Green
        };

    }
}
