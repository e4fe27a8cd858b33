/*
 * Console tool that deletes every row of the t_cache table in dat.db, looked up relative to the
 * working directory, then counts down five seconds before exiting. Main checks the file exists and
 * calls Clear, which runs the delete over SQLite and prints a result message.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace ClearCache
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("正在清理缓存...");
            // Skipping Clear when the file is missing keeps SQLite from creating a new empty
            // dat.db on open.
            if (File.Exists("dat.db"))
            {
                Clear();
            }
            else
            {
                Console.WriteLine("没有可清理的缓存");
            }

            // Prints 5 through 1 with no separators, one second apart, so the messages stay
            // readable before the window closes.
            for (int i = 5; i > 0; i--)
            {
                Console.Write("");
                Console.Write(i);
                System.Threading.Thread.Sleep(1000);
            }
        }

        private static void Clear()
        {
            var connectionString = "data source=dat.db";
            try
            {
                using (var sqliteConnection = new SQLiteConnection(connectionString))
                {
                    // Waits up to 30 seconds for another process's lock before failing with a
                    // "database is locked" error.
                    sqliteConnection.BusyTimeout = 30000;
                    using (SQLiteCommand command = new SQLiteCommand(sqliteConnection))
                    {
                        command.CommandText = "delete from t_cache";
                        sqliteConnection.Open();
                        command.ExecuteNonQuery();
                    }
                }

                Console.WriteLine("缓存清理完毕，请重启应用");
            }
            catch (Exception e)
            {
                // Only a lock error prints a message; any other exception ends Clear with no
                // output.
                if (e.Message.Contains("database is locked"))
                {
                    Console.WriteLine("请先退出应用再清理缓存");
                }
            }

        }

    }
}
