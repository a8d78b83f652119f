using System;
using System.Drawing;

namespace ESRI.ArcGIS.JTXUI.Commands
{
    /// <summary>
    /// Base for toolbar buttons: subclasses set name, caption, tool tip and icon in their
    /// constructors and supply OnClick; the getters only return those fields.
    /// </summary>
    public abstract class BaseCommand : IJTXToolbarButton
    {
        protected string m_strName = "";
        protected string m_strCaption = "";
        protected string m_strToolTip = "";
        protected bool m_bEnabled = true;
        protected bool m_bVisible = true;
        /// <summary>
        /// Stays null until Attach receives an IJTXApplication, so subclasses that use it in
        /// OnClick or Enabled depend on Attach running first.
        /// </summary>
        protected IJTXApplication m_pApplication;
        /// <summary>
        /// Not read by any getter here; a subclass that needs a checked state exposes its own
        /// Checked property.
        /// </summary>
        protected bool m_bChecked;
        private Bitmap m_pIcon;

        /// <summary>
        /// Called when the user clicks the command.
        /// </summary>
        public abstract void OnClick();

        protected void SetIcon(Bitmap pIcon)
        {
            m_pIcon = pIcon;
        }

        /// <summary>
        /// Any other kind of initData is ignored and leaves the current application reference
        /// unchanged.
        /// </summary>
        public virtual void Attach(Object initData)
        {
            if (initData is IJTXApplication)
            {
                m_pApplication = (IJTXApplication)initData;
            }
        }

        /// <summary>
        /// Gets the command name
        /// </summary>
        public virtual string Name
        {
            get
            {
                return m_strName;
            }
        }

        /// <summary>
        /// Gets the caption
        /// </summary>
        public virtual string Caption
        {
            get
            {
                return m_strCaption;
            }
        }

        /// <summary>
        /// Gets the tool tip
        /// </summary>
        public virtual string ToolTip
        {
            get
            {
                return m_strToolTip;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the command is enabled
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                return m_bEnabled;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the command is visible
        /// </summary>
        public virtual bool Visible
        {
            get
            {
                return m_bVisible;
            }
        }

        /// <summary>
        /// Gets the icon for this command
        /// </summary>
        public virtual System.Drawing.Image Icon
        {
            get
            {
                // Null when the subclass passed null to SetIcon or never called it.
                return m_pIcon;
            }
        }
    }
}
