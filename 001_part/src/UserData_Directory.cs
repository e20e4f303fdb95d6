/*
 * Returns a per-user folder named after Application.productName under the local application data
 * folder, creating it if needed so callers can write into it at once.
 */
using System;
using System.IO;
using UnityEngine;

public static class UserData_Directory
{
    public static string Get_UserData_Directory()
    {
        string userData_Directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.productName);
        Directory.CreateDirectory(userData_Directory);
        return userData_Directory;
    }
}
