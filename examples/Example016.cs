/*
 * Prints the two server-direction flags for three ConversionParameters. The first is an upload
 * with a server connection, the second a download with the same connection and IsFromWinToMac set,
 * and the third a local conversion with a Windows project and no connection.
 */
using System;
using ZENMEREX.NVivo.Plugins.ProjectConverter.Interface;

namespace Examples
{
    // 016: conversion parameters and the server direction they imply.
    static class Example016
    {
        public static int Run(string[] args)
        {
            var upload = new ConversionParameters { MacProject = "Interviews.nvpx", ServerProjectConnectionString = "Server=.;Database=Interviews" };
            var download = new ConversionParameters { MacProject = "Interviews.nvpx", ServerProjectConnectionString = upload.ServerProjectConnectionString, IsFromWinToMac = true };
            // No connection string is set here, so this line shows the flags for a conversion
            // without a server.
            var local = new ConversionParameters { WinProject = "Interviews.nvp", MacProject = "Interviews.nvpx", IsFromWinToMac = true };

            foreach (var p in new[] { upload, download, local })
            {
                Console.WriteLine("to server: {0}, from server: {1}", p.IsConvertToServerProject, p.IsConvertFromServerProject);
            }
            return 0;
        }
    }
}
