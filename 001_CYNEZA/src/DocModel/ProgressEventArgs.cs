/*
 * Event data holding one integer value, stored exactly as given with no range check.
 */
using System;

namespace CYNEZA.DocModel
{
    // Параметры события Progress
    public class ProgressEventArgs : EventArgs
    {
        public int progressValue;

        public ProgressEventArgs(int value)
        {
            progressValue = value;
        }
    }
}
