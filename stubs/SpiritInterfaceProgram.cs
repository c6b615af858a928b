// Stand-in for the hotel's room-charge interface program, the outside program that answers the
// messages MealBusiness leaves in dbo.SPIRITMSG_SEND (SpiritUDPMessage.AskQuestion). There is no
// hotel system here: while started, it answers each waiting message (STATUS 0) in
// dbo.SPIRITMSG_RESULT with an XML reply that quotes the question and says the hotel system is
// not connected, and marks the message answered (STATUS 1).
using System;
using System.Security;
using System.Threading;
using Npgsql;

namespace Obneza.Meal
{
    public class SpiritInterfaceProgram
    {
        private readonly string connectionString;
        private Thread thread;
        private volatile bool running;

        public SpiritInterfaceProgram(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public static string Answer(string question)
        {
            return "<RESULT><ASK>" + SecurityElement.Escape(question) + "</ASK><STATE>FAIL</STATE><MSG>酒店系统未连接</MSG></RESULT>";
        }

        public void Start()
        {
            running = true;
            thread = new Thread(() =>
            {
                while (running)
                {
                    AnswerWaiting();
                    Thread.Sleep(200);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            running = false;
            thread.Join();
        }

        private void AnswerWaiting()
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                using (NpgsqlTransaction transaction = connection.BeginTransaction())
                {
                    NpgsqlCommand waiting = new NpgsqlCommand("select ID, MSG from dbo.SPIRITMSG_SEND where STATUS = 0 order by ID for update", connection, transaction);
                    System.Collections.Generic.List<object[]> messages = new System.Collections.Generic.List<object[]>();
                    using (NpgsqlDataReader reader = waiting.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            messages.Add(new object[] { reader.GetInt32(0), reader.GetString(1) });
                        }
                    }
                    foreach (object[] message in messages)
                    {
                        NpgsqlCommand answer = new NpgsqlCommand("insert into dbo.SPIRITMSG_RESULT (SENDID, XML) values (@p0, @p1); "
                            + "update dbo.SPIRITMSG_SEND set STATUS = 1 where ID = @p0", connection, transaction);
                        answer.Parameters.AddWithValue("p0", message[0]);
                        answer.Parameters.AddWithValue("p1", Answer((string)message[1]));
                        answer.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
        }
    }
}
