using System.Data.SQLite;
using System.Threading.Tasks;

namespace Core
{
    /// <summary>
    /// The async calls of .NET's ADO.NET that System.Data.SQLite lacks on .NET Framework 4.8. SQLite
    /// works synchronously anyway, so each runs the call and hands back a finished task.
    /// </summary>
    internal static class SQLiteAsyncExtensions
    {
        public static Task PrepareAsync(this SQLiteCommand command)
        {
            command.Prepare();
            return Task.CompletedTask;
        }

        public static Task CommitAsync(this SQLiteTransaction transaction)
        {
            transaction.Commit();
            return Task.CompletedTask;
        }

        public static Task RollbackAsync(this SQLiteTransaction transaction)
        {
            transaction.Rollback();
            return Task.CompletedTask;
        }

        public static Task DisposeAsync(this SQLiteTransaction transaction)
        {
            transaction.Dispose();
            return Task.CompletedTask;
        }
    }
}
