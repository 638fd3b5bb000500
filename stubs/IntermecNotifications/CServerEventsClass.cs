/*
 * Stand-in for the COM class of the device-management server that queues a message for a
 * device. These machines have no COM and no such server: it only writes what would have been
 * queued to standard output, as one line "destination action message".
 */
using System;

namespace IntermecNotifications
{
    public class CServerEventsClass
    {
        public void WriteToIQueueRequested(string message, string destination, string action)
        {
            Console.WriteLine(destination + " " + action + " " + message);
        }
    }
}
