// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which NuGet does not serve here.
// Only the members the program calls, handing on to SQLite through Mono.Data.Sqlite. The
// database password is kept: CreateDatabase stores its hash, and opening with another password
// throws a SqlCeException whose message says so.
using System;
using System.Data.Common;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe {
	public class SqlCeException : DbException {
		public SqlCeException(string message, Exception inner = null) : base(message, inner) {
		}
	}

	public class SqlCeEngine : IDisposable {
		private readonly string _connectionString;

		public SqlCeEngine(string connectionString) {
			_connectionString = connectionString;
		}

		public void CreateDatabase() {
			var file = SqlCeConnection.Parse(_connectionString, "Data Source");
			if(File.Exists(file))
				throw new SqlCeException($"The database file already exists: {file}");
			using(var connection = new SqliteConnection($"Data Source={file}")) {
				connection.Open();
				using(var command = connection.CreateCommand()) {
					// The password is kept only as a SHA-256 hash in a __password table of a plain
					// SQLite file. It guards opening through this stub but doesn't encrypt the
					// data, unlike SQL Server Compact, which can encrypt the database file with
					// it.
					command.CommandText = "CREATE TABLE __password (hash TEXT); INSERT INTO __password VALUES (@hash)";
					command.Parameters.AddWithValue("@hash", SqlCeConnection.Hash(SqlCeConnection.Parse(_connectionString, "Password")));
					command.ExecuteNonQuery();
				}
			}
		}

		public void Dispose() {
		}
	}

	public class SqlCeConnection : IDisposable {
		private readonly string _file;
		private readonly string _password;
		internal SqliteConnection Inner;

		public SqlCeConnection(string connectionString) {
			_file = Parse(connectionString, "Data Source");
			_password = Parse(connectionString, "Password");
		}

		public void Open() {
			if(!File.Exists(_file))
				throw new SqlCeException($"The database file cannot be found: {_file}");
			try {
				Inner = new SqliteConnection($"Data Source={_file}");
				Inner.Open();
				using(var command = new SqliteCommand("SELECT hash FROM __password", Inner))
					if(!Hash(_password).Equals(command.ExecuteScalar() as string))
						throw new SqlCeException("The specified password does not match the database password.");
			} catch(SqliteException e) {
				throw new SqlCeException(e.Message, e);
			}
		}

		public SqlCeTransaction BeginTransaction() {
			return new SqlCeTransaction(Inner.BeginTransaction());
		}

		public void Dispose() {
			Inner?.Dispose();
		}

		internal static string Parse(string connectionString, string key) {
			var builder = new DbConnectionStringBuilder {ConnectionString = connectionString};
			return builder.TryGetValue(key, out object value) ? value as string : "";
		}

		internal static string Hash(string password) {
			using(var sha = SHA256.Create())
				return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? "")));
		}
	}

	public class SqlCeTransaction : IDisposable {
		internal readonly SqliteTransaction Inner;

		internal SqlCeTransaction(SqliteTransaction inner) {
			Inner = inner;
		}

		public void Commit() {
			Inner.Commit();
		}

		public void Dispose() {
			Inner.Dispose();
		}
	}

	public class SqlCeCommand : IDisposable {
		private readonly SqliteCommand _inner;

		public SqlCeCommand(string commandText, SqlCeConnection connection) {
			_inner = new SqliteCommand(commandText, connection.Inner);
		}

		public SqlCeTransaction Transaction {
			set => _inner.Transaction = value?.Inner;
		}

		public SqlCeParameterCollection Parameters => new SqlCeParameterCollection(_inner.Parameters);

		public int ExecuteNonQuery() {
			return Run(_inner.ExecuteNonQuery);
		}

		public object ExecuteScalar() {
			return Run(_inner.ExecuteScalar);
		}

		public SqlCeDataReader ExecuteReader() {
			return new SqlCeDataReader(Run(_inner.ExecuteReader));
		}

		private static T Run<T>(Func<T> action) {
			try {
				return action();
			} catch(SqliteException e) {
				throw new SqlCeException(e.Message, e);
			}
		}

		public void Dispose() {
			_inner.Dispose();
		}
	}

	public class SqlCeParameterCollection {
		private readonly SqliteParameterCollection _inner;

		internal SqlCeParameterCollection(SqliteParameterCollection inner) {
			_inner = inner;
		}

		public void AddWithValue(string name, object value) {
			_inner.AddWithValue(name, value);
		}
	}

	public class SqlCeDataReader : IDisposable {
		private readonly SqliteDataReader _inner;

		internal SqlCeDataReader(SqliteDataReader inner) {
			_inner = inner;
		}

		public bool Read() {
			return _inner.Read();
		}

		public long GetInt64(int i) {
			return Convert.ToInt64(_inner.GetValue(i));
		}

		public int GetInt32(int i) {
			return Convert.ToInt32(_inner.GetValue(i));
		}

		/// <summary>
		/// A value that isn't a string, NULL included, gives null here, where SQL Server Compact's
		/// reader throws.
		/// </summary>
		public string GetString(int i) {
			return _inner.GetValue(i) as string;
		}

		public object GetValue(int i) {
			return _inner.GetValue(i);
		}

		public void Dispose() {
			_inner.Dispose();
		}
	}
}
