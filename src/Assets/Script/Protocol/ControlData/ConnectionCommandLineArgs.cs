/*
 * Holds values taken from launch arguments: a user name, a sign, a login type, and any unnamed
 * extras that AddArgs appends to otherArgs one at a time.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConnectionCommandLineArgs  
{
    public string userName;
    public string userSign;
    public LoginPlatType logintype;
    public string[] otherArgs;

    public ConnectionCommandLineArgs()
    {
        otherArgs = new string[] { };
    }

    /// <summary>
    /// Copies the existing items into a list and appends the new one, so order is kept and a null
    /// array counts as empty; ["a"] plus "b" gives ["a","b"].
    /// </summary>
    public void AddArgs(string arg)
    {
        List<string> tempList = new List<string>();
        if (otherArgs == null)
        {
            otherArgs = new string[] { };
        }
        if (otherArgs.Length > 0)
        {
            foreach (string item in otherArgs)
            {
                tempList.Add(item);
            }
        }
        tempList.Add(arg);
        otherArgs = tempList.ToArray();
    }
}
