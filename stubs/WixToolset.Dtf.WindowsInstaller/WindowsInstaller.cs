// Stands in for the WixToolset.Dtf.WindowsInstaller package and the installer's session,
// which do not run here: only the members that the custom actions call.
using System;
using System.Collections.Generic;
using System.IO;

namespace WixToolset.Dtf.WindowsInstaller
{
    public enum ActionResult { Success, Failure }

    [AttributeUsage(AttributeTargets.Method)]
    public class CustomActionAttribute : Attribute
    {
    }

    // The KEY=value data that the installer hands a deferred custom action.
    public class CustomActionData
    {
        private IDictionary<String, String> data;

        public CustomActionData(IDictionary<String, String> data)
        {
            this.data = data;
        }

        // Null where the key was not passed.
        public String this[String key]
        {
            get { return data.TryGetValue(key, out String value) ? value : null; }
        }
    }

    public class Session
    {
        private TextWriter log;

        public Session(CustomActionData customActionData, TextWriter log)
        {
            CustomActionData = customActionData;
            this.log = log;
        }

        public CustomActionData CustomActionData { get; private set; }

        public void Log(String msg)
        {
            log.WriteLine(msg);
        }
    }
}
