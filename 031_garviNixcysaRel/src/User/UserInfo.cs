/*
 * Holds user and client identification: email, user and hardware are settable, Client mirrors
 * User, and computer name, OS version and user name are read from the environment on each access.
 */
using System;

namespace garviNix.cysaRel.User
{
    // CONTAINS DATA FOR USER/CLIENT IDENTIFICATION
    // ==============================================================================
    internal sealed class UserInfo
    {
        public string Email { get; set; }

        public string User { get; set; }

        public string Client => User;

        public string Hardawre { get; set; }

        public string ComputerName => System.Environment.MachineName;

        public string ComputerOS => System.Environment.OSVersion.VersionString; 

        public string UserName => System.Environment.UserName;
    }
}
