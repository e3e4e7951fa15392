using System;

namespace JalvaTor
{
    public class DTMFResponse
    {
        public string fileName { get; set; }
        public Boolean Status { get; set; }
        public string Message { get; set; }
        public string[] Raw { get; set; }
        public string[] Filter { get; set; }
    }
}
