/*
 * Installer custom actions that save chosen installer properties to an installconfig.properties
 * file in the application folder on install and delete that file on uninstall. CreatePropertyFile
 * takes a fixed list of parameter names, reads each from the custom action data, keeps the
 * non-empty ones and writes them as key=value lines. Both actions find the folder through the
 * APPLICATIONFOLDER entry of the custom action data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WixToolset.Dtf.WindowsInstaller;
using System.Security.AccessControl;
using System.Security.Principal;
namespace WiXSwingClientCustomActions
{

    public class CustomActions
    {
        [CustomAction]
        public static ActionResult CreatePropertyFile(Session session)
        {
            session.Log("Begin CreatePropertyFile.");
			List<String> supportedParameters = GetSupportedParameters();
			Dictionary<String,String> readParameters = ReadParametersFromSession(session, supportedParameters);
			
			// Returns Success even when nothing is written, so an install that sets none of these
			// properties leaves no file behind.
			if (readParameters.Keys.Count > 0) {
				if (WriteParameters(session, readParameters)) {
					return ActionResult.Success;
				}else {
                    return ActionResult.Failure;
                }
            }
			else {
				session.Log("No supported parameters specified. Doing nothing.");
				return ActionResult.Success;
			}
        }
		
		[CustomAction]
        public static ActionResult DeletePropertyFile(Session session)
        {
			session.Log("Begin DeletePropertyFile.");
			String propertyFilePath = Path.Combine(session.CustomActionData["APPLICATIONFOLDER"], "installconfig.properties");
			if (File.Exists(propertyFilePath)) {
				// A failed delete is only logged; the action still returns Success, so uninstall
				// goes on.
				try {
					File.Delete(propertyFilePath);
				}catch (Exception e) {
					session.Log("Could not delete installconfig.properties file on uninstall! Exception: " + e.ToString());
				}
			}
			return ActionResult.Success;
        }
		
		private static List<String> GetSupportedParameters() {
			return new List<String> { "enableSso", "serverUrl", "proxyType", "proxyAddress", "proxyPort", "useProxyAuthentication", "proxyUsername", "proxyPassword", "updateNotificationEnabled", "syncPath", "showFolderMetadata"};
		}
		
		private static String GetLoggableValue(String parameterName, String parameterValue) {
			// Only proxyPassword is masked, and only in log output; the file gets the real value.
			return parameterName == "proxyPassword" ? "********" : parameterValue;
		}
		
		private static Dictionary<String, String> ReadParametersFromSession(Session session, List<String> supportedParameters) {
			Dictionary<String, String> parameters = new Dictionary<String, String>();
			
			foreach (String supportedParameter in supportedParameters) {
				
				// Data keys are the upper-cased names, e.g. serverUrl is read from SERVERURL; null
				// and empty values are dropped.
				String parameterValue = session.CustomActionData[supportedParameter.ToUpper()];
				if (String.IsNullOrEmpty(parameterValue)) {
					session.Log("Parameter " + supportedParameter + " has empty value, discarding it.");
				}else {
					session.Log("Parameter " + supportedParameter + " has value " + GetLoggableValue(supportedParameter, parameterValue));
					parameters.Add(supportedParameter, parameterValue);
				}
			}
			return parameters;
		}
		
		private static bool WriteParameters(Session session,Dictionary<String,String> readParameters) {
			String filePath = Path.Combine(session.CustomActionData["APPLICATIONFOLDER"], "installconfig.properties");
			session.Log("Path to save properties file to is " + filePath);
			try
			{
				// This StreamWriter constructor creates the file or overwrites an existing one,
				// and values are written unchanged after '='.
				using (StreamWriter writer = new StreamWriter(filePath))
				{
					foreach (KeyValuePair<String, String> readParameter in readParameters)
					{
						writer.WriteLine(readParameter.Key + "=" +readParameter.Value);
						session.Log("Wrote line: " + readParameter.Key + "=" + GetLoggableValue(readParameter.Key, readParameter.Value));
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				// Any exception while opening or writing becomes false, which CreatePropertyFile
				// turns into Failure.
				session.Log("Could not write installconfig.properties file. Exception: " + ex.ToString());
				return false;
			}
		}
    }
}
