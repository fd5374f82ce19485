// Does the installer's part: makes a session from KEY=value properties, as on an msiexec
// command line, and calls the custom action named by the first argument.
using System;
using System.Collections.Generic;
using WiXSwingClientCustomActions;
using WixToolset.Dtf.WindowsInstaller;

public class Program
{
    public static int Main(String[] args)
    {
        Dictionary<String, String> properties = new Dictionary<String, String>();
        for (int i = 1; i < args.Length; i++)
        {
            // Only the first '=' separates, so a value may hold '=' itself.
            int separator = args[i].IndexOf('=');
            properties[args[i].Substring(0, separator)] = args[i].Substring(separator + 1);
        }
        Session session = new Session(new CustomActionData(properties), Console.Out);
        ActionResult result = (ActionResult)typeof(CustomActions).GetMethod(args[0]).Invoke(null, new Object[] { session });
        Console.WriteLine(result);
        return result == ActionResult.Success ? 0 : 1;
    }
}
