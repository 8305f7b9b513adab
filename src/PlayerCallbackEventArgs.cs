/*
 * Carries a player callback's TEventCallback value to event handlers. Event returns what the
 * constructor received unless it is set again.
 */
using System;
using System.Runtime;
using NCommon;

namespace VisualPlayer
{
    /// <summary>
    /// Summary description for Player callback event arguments.
    /// </summary>
    public class PlayerCallbackEventArgs : EventArgs
    {
        private TEventCallback mType;

        public PlayerCallbackEventArgs(TEventCallback typeParameter)
        {
            mType = typeParameter;
        }

        public TEventCallback Event
        {
            get
            {
                return mType;
            }
            set
            {
                mType = value;
            }
        }
    }
}
