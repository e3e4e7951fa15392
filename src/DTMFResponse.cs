/*
 * Mutable data holder with a status flag, a message, a file name and two string arrays.
 */
using System;

namespace JalvaTor
{
    public class DTMFResponse
    {
        public Boolean Status { get; set; }
        public string Message { get; set; }
        public string fileName { get; set; }
        public string[] Raw { get; set; }
        public string[] Filter { get; set; }
    }
}
