/*
 * Serves SMTP on the loopback address from a background thread, one connection at a time, and
 * answers every command with a success reply. Each session's command lines and data, up to the end
 * of its DATA, are gathered into one string added to Messages. Serve adds under a lock on the
 * list, so readers should lock it too. Dispose stops the listener, which ends the serving thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Any.Tests
{
    /// <summary>
    /// A local SMTP server on 127.0.0.1 that keeps each message it is given (envelope and data).
    /// </summary>
    public sealed class SmtpSink : IDisposable
    {
        private readonly TcpListener _Listener;
        public List<string> Messages { get; } = new List<string>();

        public SmtpSink(int port)
        {
            _Listener = new TcpListener(IPAddress.Loopback, port);
            _Listener.Start();
            // Background, so a sink left running doesn't keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            // Loops until Dispose stops the listener; the exception that follows ends the thread
            // and is swallowed.
            try
            {
                while (true)
                {
                    using (TcpClient client = _Listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                    using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        // Starts empty for each connection and gathers the envelope commands
                        // before the data.
                        string message = "";
                        writer.WriteLine("220 localhost");
                        for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                        {
                            // Verbs are matched on their first four characters, uppercased;
                            // shorter lines are compared whole.
                            string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpper() : line;
                            if (verb == "DATA")
                            {
                                writer.WriteLine("354 go on");
                                // Data lines are kept as sent until a line holding only a dot, or
                                // the end of the stream.
                                for (string data = reader.ReadLine(); data != null && data != "."; data = reader.ReadLine())
                                {
                                    message += data + "\n";
                                }
                                lock (Messages) { Messages.Add(message); }
                                writer.WriteLine("250 kept");
                            }
                            else if (verb == "QUIT")
                            {
                                writer.WriteLine("221 bye");
                                break;
                            }
                            else
                            {
                                // Any other command, such as HELO, MAIL or RCPT, is recorded and
                                // answered with 250.
                                message += line + "\n";
                                writer.WriteLine("250 ok");
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            _Listener.Stop();
        }
    }
}
