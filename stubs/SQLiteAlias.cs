// Stand-in: maps the System.Data.SQLite names the code uses onto Mono's own SQLite provider
// (Mono.Data.Sqlite), so `using System.Data.SQLite;` stays as written. Not the System.Data.SQLite package.
global using SQLiteConnection = Mono.Data.Sqlite.SqliteConnection;
global using SQLiteCommand = Mono.Data.Sqlite.SqliteCommand;
global using SQLiteParameter = Mono.Data.Sqlite.SqliteParameter;
global using SQLiteDataAdapter = Mono.Data.Sqlite.SqliteDataAdapter;
global using SQLiteTransaction = Mono.Data.Sqlite.SqliteTransaction;
global using SQLiteDataReader = Mono.Data.Sqlite.SqliteDataReader;
global using SQLiteException = Mono.Data.Sqlite.SqliteException;

namespace System.Data.SQLite { }
