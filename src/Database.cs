using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using Acolhe_bioregistration.Model;
using Acolhe_bioregistration.Sync;
using Newtonsoft.Json;

namespace Acolhe_bioregistration {
/// <summary>
/// The local database (SQL Server Compact, acolhe10.sdf in the working directory, which Resetar
/// deletes): the residents that the server sent and their fingerprint templates.
/// </summary>
public class Database {
	private const string FileName = "acolhe10.sdf";

	/// <summary>
	/// The password ties the file to this computer; a copy elsewhere is refused (see
	/// Synchronizer.LoadMinutea).
	/// </summary>
	private static readonly string ConnectionString = $"Data Source={FileName};Password={Environment.MachineName}";

	private static readonly Database Instance = new Database();

	public class NameId {
		public long Id { get; set; }
		public string Name { get; set; }
		public int NumFingerprints { get; set; }
	}

	public static Database GetInstance() {
		return Instance;
	}

	public static void Initialize() {
		if(File.Exists(FileName))
			return;
		using(var engine = new SqlCeEngine(ConnectionString))
			engine.CreateDatabase();
		using(SqlCeConnection connection = Open()) {
			Execute(connection, null, "CREATE TABLE pacients (id BIGINT PRIMARY KEY, name NVARCHAR(200), threshold INT, epoch BIGINT, lastregistered BIGINT)");
			Execute(connection, null, "CREATE TABLE fingerprints (id BIGINT, finger INT, minutea IMAGE)");
		}
	}

	public static int GetNumPacients() {
		using(SqlCeConnection connection = Open())
		using(var command = new SqlCeCommand("SELECT COUNT(*) FROM pacients", connection))
			return Convert.ToInt32(command.ExecuteScalar());
	}

	public static List<NameId> GetPacientNames() {
		var names = new List<NameId>();
		using(SqlCeConnection connection = Open())
		using(var command = new SqlCeCommand("SELECT p.id, p.name, COUNT(f.finger) FROM pacients p LEFT JOIN fingerprints f ON f.id = p.id GROUP BY p.id, p.name ORDER BY p.name", connection))
		using(SqlCeDataReader reader = command.ExecuteReader())
			while(reader.Read())
				names.Add(new NameId {Id = reader.GetInt64(0), Name = reader.GetString(1), NumFingerprints = reader.GetInt32(2)});
		return names;
	}

	/// <summary>
	/// For the residents registered in the last 7 days, the days since their last registration.
	/// </summary>
	public static Dictionary<long, int> GetLastRegistered() {
		var days = new Dictionary<long, int>();
		using(SqlCeConnection connection = Open())
		using(var command = new SqlCeCommand("SELECT id, lastregistered FROM pacients WHERE lastregistered >= @since", connection)) {
			command.Parameters.AddWithValue("@since", new DateTimeOffset(DateTime.Today.AddDays(-7)).ToUnixTimeSeconds());
			using(SqlCeDataReader reader = command.ExecuteReader())
				while(reader.Read())
					days[reader.GetInt64(0)] = (DateTime.Today - DateTimeOffset.FromUnixTimeSeconds(reader.GetInt64(1)).LocalDateTime.Date).Days;
		}
		return days;
	}

	public static void SetLastRegistered(int id) {
		using(SqlCeConnection connection = Open())
			Execute(connection, null, "UPDATE pacients SET lastregistered = @now WHERE id = @id", ("@now", FingerprintTimestamp.Timestamp), ("@id", (long) id));
	}

	/// <summary>
	/// The resident's own threshold from the server, else the global one.
	/// </summary>
	public static int GetThreshold(long id) {
		using(SqlCeConnection connection = Open())
		using(var command = new SqlCeCommand("SELECT threshold FROM pacients WHERE id = @id", connection)) {
			command.Parameters.AddWithValue("@id", id);
			object threshold = command.ExecuteScalar();
			return threshold == null ? (int) Properties.Settings.Default["threshold"] : Convert.ToInt32(threshold);
		}
	}

	/// <summary>
	/// What this client holds, as the server's sync down expects it: each resident's id and the
	/// time of the biometry it has.
	/// </summary>
	public static string GetExistingPacientDataJson() {
		var pacients = new List<object>();
		using(SqlCeConnection connection = Open())
		using(var command = new SqlCeCommand("SELECT id, epoch FROM pacients", connection))
		using(SqlCeDataReader reader = command.ExecuteReader())
			while(reader.Read())
				pacients.Add(new {id = reader.GetInt64(0), ultimabiometria = reader.GetInt64(1)});
		return JsonConvert.SerializeObject(pacients);
	}

	/// <summary>
	/// Applies one sync down in a single transaction: removed residents go, the templates of a
	/// resident replace the stored ones, and names, thresholds and biometry times are updated.
	/// </summary>
	public static void Synchronize(List<long> removals, List<Synchronizer.syncdown_struct> minuteas, List<Synchronizer.syncdown_names_struct> names) {
		using(SqlCeConnection connection = Open())
		using(SqlCeTransaction transaction = connection.BeginTransaction()) {
			foreach(long id in removals) {
				Execute(connection, transaction, "DELETE FROM fingerprints WHERE id = @id", ("@id", id));
				Execute(connection, transaction, "DELETE FROM pacients WHERE id = @id", ("@id", id));
			}
			foreach(long id in minuteas.Select(m => m.id).Distinct())
				Execute(connection, transaction, "DELETE FROM fingerprints WHERE id = @id", ("@id", id));
			foreach(Synchronizer.syncdown_struct m in minuteas)
				Execute(connection, transaction, "INSERT INTO fingerprints (id, finger, minutea) VALUES (@id, @finger, @minutea)",
					("@id", m.id), ("@finger", m.finger), ("@minutea", Convert.FromBase64String(m.minutea)));
			foreach(Synchronizer.syncdown_names_struct n in names) {
				var values = new (string, object)[] {("@id", n.pacientId), ("@name", n.name), ("@threshold", n.threshold), ("@epoch", n.epoch)};
				if(Execute(connection, transaction, "UPDATE pacients SET name = @name, threshold = @threshold, epoch = @epoch WHERE id = @id", values) == 0)
					Execute(connection, transaction, "INSERT INTO pacients (id, name, threshold, epoch, lastregistered) VALUES (@id, @name, @threshold, @epoch, 0)", values);
			}
			transaction.Commit();
		}
	}

	/// <summary>
	/// Every stored template, ordered by resident, then finger (Synchronizer.PopulateAfis groups on
	/// that order).
	/// </summary>
	public static List<FingerprintTemplate> GetMinuteas() {
		var templates = new List<FingerprintTemplate>();
		using(SqlCeConnection connection = Open())
		using(var command = new SqlCeCommand("SELECT id, finger, minutea FROM fingerprints ORDER BY id, finger", connection))
		using(SqlCeDataReader reader = command.ExecuteReader())
			while(reader.Read())
				templates.Add(new FingerprintTemplate {Id = reader.GetInt64(0), Finger = reader.GetInt32(1), Minutea = (byte[]) reader.GetValue(2)});
		return templates;
	}

	private static SqlCeConnection Open() {
		var connection = new SqlCeConnection(ConnectionString);
		connection.Open();
		return connection;
	}

	private static int Execute(SqlCeConnection connection, SqlCeTransaction transaction, string sql, params (string Name, object Value)[] parameters) {
		using(var command = new SqlCeCommand(sql, connection) {Transaction = transaction}) {
			foreach((string name, object value) in parameters)
				command.Parameters.AddWithValue(name, value);
			return command.ExecuteNonQuery();
		}
	}
}
}
