/*
 * Builds a file entry from a dynamic sequence of key/value pairs, taking path and directory flag
 * from the top level and time and size from a nested filestat sequence.
 */
using System;

namespace garviNix.IO.telbeNix
{
    public class ShareFileData
    {
        public ShareFileData(dynamic data)
        {
            // Unrecognized keys are skipped, and absent keys leave their property at its default,
            // such as a null path or zero size.
            foreach (dynamic f in data)
            {
                if ((f.Key == "path"))
                {
                    path = f.Value;
                }
                else if ((f.Key == "is_dir"))
                {
                    isDir = f.Value;
                }
                else if ((f.Key == "filestat"))
                {
                    foreach (dynamic p in f.Value)
                    {
                        if ((p.Key == "mtime"))
                        {
                            // DateTime.Parse throws if the text is not a recognizable date.
                            timestamp = DateTime.Parse(p.Value);
                        }
                        else if ((p.Key == "blksize"))
                        {
                            // size is filled from the blksize entry.
                            size = ((int)(p.Value));
                        }
                    }
                }
            }
        }

        public string path { get; set; }
        public System.DateTime timestamp { get; set; }
        public int size { get; set; }
        public bool isDir { get; set; }
    }
}
