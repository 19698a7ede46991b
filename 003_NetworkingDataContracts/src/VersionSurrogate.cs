/*
 * Carries a Version as its text form and converts both ways implicitly: outgoing values are turned
 * into strings, and incoming strings are parsed back.
 */
using System;


namespace NetworkingDataContracts
{
    public class VersionSurrogate
    {
        public string Version { get; set; }

        public static implicit operator VersionSurrogate(Version value) => new VersionSurrogate()
        {
            Version = value != null ? value.ToString() : "0.0.0.0"
        };

        /// <summary>
        /// Version.Parse rebuilds only as many parts as the text holds.
        /// </summary>
        public static implicit operator Version(VersionSurrogate value) => System.Version.Parse(value.Version);
    }
}
