using System.Data.SQLite;
using System.Threading.Tasks;

namespace Core
{
    /// <summary>
    /// net48's System.Data.SQLite has no async forms of these calls; they run synchronously and
    /// return a completed task.
    /// </summary>
    internal static class SQLiteAsync
    {
        public static Task PrepareAsync(this SQLiteCommand command) { command.Prepare(); return Task.CompletedTask; }

        public static Task CommitAsync(this SQLiteTransaction transaction) { transaction.Commit(); return Task.CompletedTask; }

        public static Task RollbackAsync(this SQLiteTransaction transaction) { transaction.Rollback(); return Task.CompletedTask; }

        public static Task DisposeAsync(this SQLiteTransaction transaction) { transaction.Dispose(); return Task.CompletedTask; }
    }
}
