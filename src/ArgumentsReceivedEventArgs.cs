/*
 * Event data that carries an array of string arguments to handlers.
 */
using System;

namespace Acolhe_bioregistration
{
    public class ArgumentsReceivedEventArgs : EventArgs
    {
        public string[] Args { get; set; }
    }
}
