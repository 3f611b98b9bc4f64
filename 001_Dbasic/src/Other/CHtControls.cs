using System.Collections;
using System.Windows.Forms;

namespace Dbasic.Other
{
    /// <summary>
    /// set all the controls in the form to fit a resolution
    /// </summary>
	public class CHtControls : Hashtable
	{
        /// <summary>
        /// Decided once per instance, so changes to the scale factors after construction are not
        /// picked up.
        /// </summary>
        bool shouldScale;

		public CHtControls()
		{
            // Either axis differing from 1.0 is enough to scale.
            if (CRunner.fixX != 1.0 || CRunner.fixY != 1.0)
            {
                shouldScale = true;
            }
            else
            {
                shouldScale = false;
            }
		}

        /// <summary>
        /// if adding an control - set the controle to the right scale
        /// </summary>
        /// <param name="key">control name</param>
        /// <param name="value">control</param>
        public override void Add(object key, object value)
        {
            // Stored first so the key is registered even when scaling is skipped; non-Control
            // values such as tables and lists are never scaled.
            base.Add(key, value);

            if (!shouldScale)
                return;

            object control = ((WrapControl)value).control;

            if(control is Control)
                CRunner.ScaleControls((Control)control);
        }
	}
}
