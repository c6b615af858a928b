// Stand-in for System.Messaging (Microsoft Message Queuing, MSMQ), which Mono on Linux does not
// have. OrderFoodsPrint's MessageSender sends the kitchen notices to the print server's queue
// "FORMATNAME:DIRECT=OS:<server>\private$\FoodsPrintQueue". Here a queue is a folder under the
// program's folder, MessageQueues\<server>\private$\<queue>, and each message sent is one file in
// it, "<UTC ticks>-<id>.msg", holding the body as the queue's formatter writes it (the binary
// formatter: a BinaryFormatter stream); the reader takes the files in name order, oldest first.
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace System.Messaging
{
    public interface IMessageFormatter
    {
        void Write(Stream stream, object obj);
    }

    public class BinaryMessageFormatter : IMessageFormatter
    {
        private readonly BinaryFormatter formatter = new BinaryFormatter();

        public BinaryMessageFormatter(FormatterAssemblyStyle topObjectFormat, FormatterTypeStyle typeFormat)
        {
            formatter.AssemblyFormat = topObjectFormat;
            formatter.TypeFormat = typeFormat;
        }

        public void Write(Stream stream, object obj)
        {
            formatter.Serialize(stream, obj);
        }
    }

    public class MessageQueue
    {
        private readonly string folder;

        public MessageQueue(string path)
        {
            string name = path;
            int direct = name.IndexOf("=OS:", StringComparison.OrdinalIgnoreCase);
            if (direct >= 0)
            {
                name = name.Substring(direct + 4);
            }
            folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MessageQueues");
            foreach (string part in name.Split('\\'))
            {
                folder = Path.Combine(folder, part);
            }
        }

        public IMessageFormatter Formatter { get; set; }

        public void Send(object obj)
        {
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, DateTime.UtcNow.Ticks.ToString("D19") + "-" + Guid.NewGuid().ToString("N") + ".msg");
            using (FileStream stream = File.Create(file + ".tmp"))
            {
                Formatter.Write(stream, obj);
            }
            File.Move(file + ".tmp", file);
        }
    }
}
