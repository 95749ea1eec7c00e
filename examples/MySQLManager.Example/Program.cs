/*
 * Takes host, port, user, password, database and licence key from the command line and returns
 * exit code 0 on success, 1 with the exception message on any failure, and 2 when fewer than six
 * arguments are given. The database is created and the script run only when connecting to the
 * named database throws; Service then stores the key and reads it back.
 */
using MySQLManager.Services;
using System;
using System.IO;

namespace MySQLManager.Example
{
    /// <summary>
    /// Checks the server, makes the database and its tb_Configuration table when missing, then saves and reads a licence key.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 6)
            {
                Console.WriteLine("usage: MySQLManager.Example <host> <port> <user> <password> <database> <licence key>");
                return 2;
            }

            // ConnectionInfo takes host, user, password and database; the port is set inside the
            // try, so a non-numeric args[1] ends in the outer catch with exit code 1.
            var info = new ConnectionInfo(args[0], args[2], args[3], args[4]);
            var command = new MySQLCommand();
            try
            {
                info.Port = int.Parse(args[1]);
                Console.WriteLine("checkConnect: " + command.checkConnect(info));
                try
                {
                    // The catch treats any exception here as a missing database, so a failure for
                    // another reason also leads to CreateDatabase, whose own exception then
                    // reaches the outer handler.
                    command.checkConnectDb(info);
                }
                catch
                {
                    command.CreateDatabase(info);
                    // The script path is resolved against the executable's folder, not the working
                    // directory, so tb_Configuration.sql must sit beside the executable.
                    command.ExecuteScriptFromFile(Path.Combine(AppContext.BaseDirectory, "tb_Configuration.sql"), info);
                    Console.WriteLine("created database " + info.Database);
                }

                var service = new Service(info);
                service.InsertLicenseKey(args[5]);
                Console.WriteLine("licence key: " + service.SelectLicenseKey());
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
