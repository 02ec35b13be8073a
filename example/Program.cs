/*
 * One MessageUtility instance, named by the source string it is built with, both builds the
 * message and reads it back. The three lines at the end print the decoded runtime class, the
 * metadata message ID and the number of items that came back.
 */
using System;
using System.Collections.Generic;
using Aspen.ixreRio.Message;

namespace Example
{
    // Builds a data message with two items, prints its XML, then decodes that XML again.
    public class Program
    {
        public static void Main()
        {
            MessageUtility utility = new MessageUtility("example");
            List<DataItem> items = new List<DataItem>();
            items.Add(utility.createDataItem("42.5", true, "v1", "o1", "Blocks.B1.Temp", "Stream", "Material"));
            items.Add(utility.createDataItem("3.2", false, "v2", "o2", "Blocks.B1.Pres", "Stream", "Material"));
            string xml = utility.encode(utility.createDataMessage("bind1", items));
            Console.WriteLine(xml);
            // The cast holds because decode picks the class from the xsi:type attribute that
            // encode wrote for DataMessage.
            DataMessage decoded = (DataMessage)utility.decode(xml);
            Console.WriteLine(decoded.GetType().Name);
            Console.WriteLine(decoded.Metadata.messageID);
            Console.WriteLine(decoded.DataItem.Length);
        }
    }
}
