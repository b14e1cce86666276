/*
 * Carries a collection of OPC UA reference descriptions as event data, kept and read back through
 * References.
 */
using Opc.Ua;
using System;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaImport.Model
{
    public class MonBrowsingCallbackEventArgs : EventArgs
    {
        public MonBrowsingCallbackEventArgs(ReferenceDescriptionCollection references)
        {
            References = references;
        }

        public ReferenceDescriptionCollection References { get; }
    }
}
