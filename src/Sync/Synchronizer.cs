/*
 * Moves fingerprint data between this client and a web server and keeps the in-memory matching set
 * in step with a local database. SyncDown posts the known patient list and hands the JSON reply to
 * SyncDown_Parse, which applies removals, new templates and name updates through
 * Database.Synchronize, then reloads every template and rebuilds MinuteaData through PopulateAfis.
 * StoreData packs a newly captured template with its timestamp, id and fitness, encrypts it,
 * writes it to a uniquely named file and enqueues that path; SyncUp later sends the files left in
 * the data directories. Other calls fetch the match threshold, upload the log, report large time
 * jumps from the Security event log and post a patient to UrlDesligar, each signalling failure
 * through a false result and usually an error string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SourceAFIS.Simple;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Acolhe_bioregistration.Model;

namespace Acolhe_bioregistration.Sync
{
    /// <summary>
    /// Every member is static, so the queues, MinuteaData and the saved settings are process-wide
    /// state shared by all callers.
    /// </summary>
    public class Synchronizer
    {
        /// <summary>
        /// Shared by StoreData (residents) or TecnicoController (staff), which enqueue, and the
        /// UploadWorker of each. The synchronized wrapper makes each single call thread-safe.
        /// </summary>
        public static readonly Queue UploadQueueAcolhidos = Queue.Synchronized(new Queue());
        /// <summary>
        /// StoreData enqueues only into UploadQueueAcolhidos; nothing in this class adds to this
        /// queue.
        /// </summary>
        public static readonly Queue UploadQueueTecnicos = Queue.Synchronized(new Queue());
        /// <summary>
        /// One "minutea" item from the SyncDown reply: the template string, the server's patient id
        /// and the finger number.
        /// </summary>
        public struct syncdown_struct
        {
            public string minutea;
            public long id;
            public int finger;
        }
        /// <summary>
        /// One "nome" item from the SyncDown reply; threshold and epoch fall back to the saved
        /// threshold and 0 when the server omits them.
        /// </summary>
        public struct syncdown_names_struct
        {
            public long pacientId;
            public string name;
            public long epoch;
            public int threshold;
        }

        /// <summary>
        /// Null until the first PopulateAfis call assigns it; after that the same list object is
        /// cleared and refilled under its own lock.
        /// </summary>
        public static List<Person> MinuteaData { get; private set; }
        
        /// <summary>
        /// Fetches the match threshold with a GET that sends the shared session cookies and saves
        /// it as the "threshold" setting.
        /// </summary>
        public static bool SyncDownThreshold(out string error)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SettingsReader.UrlThreshold);
            request.CookieContainer = SettingsReader.CookieContainer;
            error = "";
            request.Method = "GET";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = 0;
            HttpWebResponse response = null;
            try
            {
                // A WebException from here returns false with its message in error; a non-OK
                // status returns false with error left empty.
                response = (HttpWebResponse)request.GetResponse();

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    Logger.log("SyncDownThreshold", "Erro baixando o novo threshold: " + response.StatusCode);
                    return false;
                }
                string content  = new StreamReader(response.GetResponseStream()).ReadToEnd();

                int newThreshold;
                try
                {
                    // A body that is not a whole integer is only logged: the old threshold stays
                    // saved and the method still returns true.
                    newThreshold = Convert.ToInt32(content);
                    Properties.Settings.Default["threshold"] = newThreshold;
                    Properties.Settings.Default.Save();
                    Logger.log("SyncDownThreshold", "O novo threshold é " + newThreshold);
                }
                catch (Exception e)
                {
                    Logger.log("SyncDown", e.Message);
                    Logger.log("SyncDownThreshold", "Erro interpretando o novo threshold");
                }
            }
            catch (WebException e)
            {
                Logger.log("SyncDownThreshold", e.Message);
                error = e.Message;
                return false;
            }
            finally
            {
                if(response != null)
                    // Sometimes response might be NULL because of InternetConnection errors.
                    try {
                        response.Close();
                    }
                    catch (Exception e)
                    {
                        Logger.log("SyncDownThreshold", "Erro fechando HttpWebResponse");
                        Logger.log("SyncDown", e.Message);
                    }
            }
            // Reached after a saved threshold or a logged parse failure, since both inner paths
            // fall through to here.
            return true;
        }
        /// <summary>
        /// Posts the patient data already held locally so the server can answer with only the
        /// changes, then applies that answer.
        /// </summary>
        public static bool SyncDown(out string error)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SettingsReader.UrlSyncdown);
            request.CookieContainer = SettingsReader.CookieContainer;
            error = "";
            string list = Database.GetExistingPacientDataJson();
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            string bioversion = version.Major + "." + version.Minor + "." + version.Build + "." + version.Revision;
            // ASCII is enough because every value except the version is URL-encoded first, and the
            // version is only digits and dots.
            ASCIIEncoding encoding = new ASCIIEncoding();
            string postData = "atuais=" + WebUtility.UrlEncode(list) + "&versao=" + bioversion + "&usuario=" + WebUtility.UrlEncode(SettingsReader.Username) + "&senhaCriptografado=" + WebUtility.UrlEncode(SettingsReader.Password);
            byte[] data = encoding.GetBytes(postData);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = data.Length;
            try
            {
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        // A non-OK status returns false with error still empty, and lastSync is
                        // not touched.
                        return false;
                    }
                    string content = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    Logger.log("SyncDown", "Syncdown completo, processando.");
                    bool parsed = SyncDown_Parse(content);
                    // lastSync is saved only once the body was parsed and applied.
                    Properties.Settings.Default["lastSync"] = FingerprintTimestamp.Timestamp;
                    Properties.Settings.Default.Save();
                    return parsed;
                }
            }
            // JsonReaderException: a body that isn't the JSON list, e.g. when the session expired.
            catch (Exception e) when (e is WebException || e is JsonReaderException)
            {
                Logger.log("SyncDown", e.Message);
                error = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Sorts the reply into three lists before touching the database, so all changes reach
        /// Database.Synchronize in one call.
        /// </summary>
        private static bool SyncDown_Parse(string content)
        {
            List<syncdown_struct> newPacients = new List<syncdown_struct>();
            List<syncdown_names_struct> name_updates = new List<syncdown_names_struct>();
            List<long> removePacients = new List<long>();

            JArray objects = JArray.Parse(content);
            Logger.log("SyncDown_Parse", "Processando objectos..");
            // Items with a "tipo" other than the four handled below are skipped without a log
            // entry.
            foreach (JObject obj in objects)
            {
                string type = (string)obj["tipo"];

                if (type.Equals("minutea"))
                {
                    syncdown_struct data = new syncdown_struct();
                    data.minutea = (string)obj["minutea"];
                    data.finger = (int)obj["dedo"];
                    data.id = (long)obj["id"];
                    newPacients.Add(data);
                    Logger.log("SyncDown_Parse", "Adicionou minutea de um novo acolhido (" + obj["id"] + ")");
                }
                else if (type.Equals("apagar"))
                {
                    removePacients.Add((long)obj["id"]);
                    Logger.log("SyncDown_Parse", "Marcou um acolhido como expirado (" + obj["id"] + ")");
                }
                else if (type.Equals("nome"))
                {
                    syncdown_names_struct data = new syncdown_names_struct();
                    data.name = (string)obj["nome"];
                    data.pacientId = (long)obj["id"];
                    if (obj["threshold"] != null)
                    {
                        // A per-patient threshold from the server wins over the saved global one.
                        data.threshold = (int)obj["threshold"];
                    }
                    else
                    {
                        data.threshold = (int)Properties.Settings.Default["threshold"];
                    }
                    // We pass the server's timestamp, so when we later check for biometry updates, we don't ask for data that's already in the DB
                    if (obj["ultimabiometria"] == null)
                    {
                        data.epoch = 0;
                    } else
                    {
                        try
                        {
                            data.epoch = (long)obj["ultimabiometria"];
                        }catch(ArgumentException)
                        {
                            // A value that cannot be read as a long counts as 0, the same as an
                            // absent one.
                            data.epoch = 0;
                        }
                    }
                    name_updates.Add(data);
                    Logger.log("SyncDown_Parse", "Adicionou um novo nome (" + obj["id"] + ":" + data.name + ")");
                }
                else if (type.Equals("erro"))
                {
                    // The whole reply is logged, not only the error item.
                    Logger.log("SyncDown_Parse",content);
                }
            }

            // The in-memory set is rebuilt from the database after the update, not from the parsed
            // lists, so it reflects what was stored.
            Database.Synchronize(removePacients, newPacients, name_updates);
            List<FingerprintTemplate> dataset = LoadMinutea();
            // If reading the database fails, LoadMinutea has already shown the error and
            // MinuteaData keeps its previous contents; the parse still returns true.
            if (dataset != null)
                PopulateAfis(dataset);
            return true;
        }
        

        // This guy here loads all fingerprints from the database and into
        // memory.
        public static List<FingerprintTemplate> LoadMinutea()
        {
            try
            {
                // Any SqlCeException is handled below and turned into a null result, which every
                // caller here checks.
                return Database.GetMinuteas();
            }
            catch (SqlCeException e)
            {
                string errorMessage = e.Message;
                Logger.log("LoadMinutea", e.Message);
                // A message mentioning "password" is treated as a database that cannot be opened
                // on this machine.
                if (errorMessage.Contains("password"))
                { 
                    MessageBox.Show("A senha do banco de dados esta errado.\n" +
                                    "Não é possivel copiar essa programa para outro computador.\n" +
                                    "\n" +
                                    "O banco de dados foi apagado, por favor abre novamente.\n"
                                    , "Erro",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    // The database file is deleted by relative name, so it is resolved against the
                    // current working directory.
                    File.Delete("acolhe10.sdf");
                    // lastSync goes back to 0 together with the deleted database.
                    Properties.Settings.Default["lastSync"] = 0L;
                    Properties.Settings.Default.Save();
                } else {
                    MessageBox.Show("Occoreu um erro lendo o banco de dados.\n" + errorMessage);
                }
                return null;
            }
        }

        /// <summary>
        /// Returns false only when LoadMinutea failed; an empty database still builds an empty
        /// MinuteaData and returns true.
        /// </summary>
        public static bool PopulateAfis() {
            List<FingerprintTemplate> dataset = LoadMinutea();
            if (dataset == null)
                return false;
            PopulateAfis(dataset);
            return true;
        }

        /// <summary>
        /// Groups the rows into Person records in the order given, so each person's rows must be
        /// consecutive.
        /// </summary>
        private static void PopulateAfis(List<FingerprintTemplate> dataset)
        {
            List<Person> people = new List<Person>();
            long lastId = -1;
            int lastFinger = -1;
            Person record = null;

            foreach (FingerprintTemplate sqlfp in dataset)
            {
                Fingerprint fp = new Fingerprint();
                fp.Template = sqlfp.Minutea;
                fp.Finger = (Finger)sqlfp.Finger;

                // A new Person starts when the id changes or when the finger number does not rise,
                // with the single exception of 9 followed by 2. For id 5 with fingers 1, 2 one
                // Person is made; with fingers 1, 1 two Persons share id 5; with 9 then 2, 2 <= 9
                // holds but both finger tests fail, so the row stays with the same Person.
                if (sqlfp.Id != lastId || (sqlfp.Finger <= lastFinger && (sqlfp.Finger != 2 || lastFinger != 9)))
                {
                    record = new Person();
                    // The long id is narrowed to int for the Person record.
                    record.Id = (int)sqlfp.Id;
                    people.Add(record);
                }

                record.Fingerprints.Add(fp);
                lastId = sqlfp.Id;
                lastFinger = sqlfp.Finger;
            }
            // AfisScanner holds this list from the load on, so later syncs refill it in place.
            if (MinuteaData == null)
                MinuteaData = people;
            else
                lock (MinuteaData)
                {
                    MinuteaData.Clear();
                    MinuteaData.AddRange(people);
                }
        }
        
        // Processes new fingerprints and enqueues them to upload
        public static void StoreData(int id_, byte[] minutea, int fitness)
        {

            // The payload written below is big-endian: 8 bytes of timestamp, 8 of id, 4 of
            // fitness, then the template.
            long timestamp;
            long id;
            byte[] idBytes, timestampBytes;
            // Ticks count 100 ns units, so dividing by TicksPerSecond gives whole seconds since
            // 1970-01-01, e.g. 15,000,000 ticks becomes 1 second. Day and month are both 01, so
            // the parse gives the same date under either order.
            timestamp = DateTime.UtcNow.Ticks - DateTime.Parse("01/01/1970 00:00:00").Ticks;
            timestamp /= TimeSpan.TicksPerSecond;
            id = id_;

            // This is so the pacient doesn't miss his\her turn after registering the fingerprint.
            Database.SetLastRegistered(id_);

            // id is a long, so its bytes take 8 places even though the caller passes an int.
            idBytes = BitConverter.GetBytes(id);
            timestampBytes = BitConverter.GetBytes(timestamp);
            byte[] fitnessBytes, outBytes;
            fitnessBytes = BitConverter.GetBytes(fitness);

            // Reversing on little-endian hosts gives big-endian (most significant byte first)
            // order regardless of the machine.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(idBytes);
                Array.Reverse(timestampBytes);
                Array.Reverse(fitnessBytes);
            }
            // For a 500-byte template the buffer is 500 + 8 + 8 + 4 = 520 bytes.
            outBytes = new byte[minutea.Length + idBytes.Length + timestampBytes.Length + fitnessBytes.Length];

            int pos = 0;
            Array.Copy(timestampBytes, 0, outBytes, pos, timestampBytes.Length);
            pos += timestampBytes.Length;
            Array.Copy(idBytes, 0, outBytes, pos, idBytes.Length);
            pos += idBytes.Length;
            Array.Copy(fitnessBytes, 0, outBytes, pos, fitnessBytes.Length);
            pos += fitnessBytes.Length;
            Array.Copy(minutea, 0, outBytes, pos, minutea.Length);

            // Only the encrypted bytes go to disk; the key size 8192 and SettingsReader.PublicKey
            // are passed to AsymmetricEncryption.Encrypt.
            byte[] data = AsymmetricEncryption.Encrypt(outBytes, 8192, SettingsReader.PublicKey);

            byte[] hash;
            string path;
            int attempt = 0;

            do
            {
                // The name is the SHA-256 of the timestamp followed directly by the id, e.g. 1000
                // and 42 give "100042"; when that file exists the next tries hash "100042-1",
                // "100042-2" and so on until a free name is found.
                string ts_str = String.Format("{0}{1}", timestamp, id);
                if (attempt > 0)
                    ts_str += "-" + attempt;
                attempt++;
                hash = System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(ts_str));
                // The hash is written as 64 lowercase hex digits with the separators removed.
                path = BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
                path = Path.Combine(SettingsReader.DataDirectory, path);
            } while (File.Exists(path));
            

            File.WriteAllBytes(path, data);
            // The path is enqueued only after the file is fully written, so a consumer never sees
            // a missing file.
            UploadQueueAcolhidos.Enqueue(path);
            Logger.log("StoreData", "Salvou arquivo \"" + path + "\" do acolhido " + id);
        }

        /// <summary>
        /// Sends one encrypted file as multipart form data; "live" passes isOnlineMode and "versao"
        /// is sent with no value.
        /// </summary>
        internal static bool SyncUp_Upload(string url, byte[] minutea, out string error, out bool canDelete, out bool needLogin,bool isOnlineMode)
        {
            needLogin = false;
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("minutea", new FormUpload.FileParameter(minutea));
            parameters.Add("versao", null);
            parameters.Add("live", isOnlineMode);

            try
            {
                string content = FormUpload.MultipartFormDataPost(url, "Bio-client", parameters);

                JObject obj;

                try
                {
                    obj = JObject.Parse(content);
                    Logger.log("SyncUp_Upload", content);

                    // The JSON reply carries the message, whether the file may be deleted and the
                    // success flag that becomes the result.
                    error = (string)obj["mensagem"];
                    canDelete = (bool)obj["apagar"];
                    return (bool)obj["status"];
                }
                catch (JsonReaderException e)
                {
                    // A non-JSON reply asks for a new login only when it carries the
                    // "REST:status:erro" marker; the file is kept in every failing case.
                    needLogin = content.Contains("REST:status:erro");
                    Logger.log("SyncUp_Upload", "Erro enviando minutea: " + e.Message);
                    error = "Sessão expirada";
                    canDelete = false;
                    return false;
                }

            }
            catch (WebException e)
            {
                // Network failures leave needLogin false, so no re-login is attempted for them.
                error = e.Message;
                canDelete = false;
                Logger.log("SyncUp_Upload", "Erro enviando minutea: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads the whole log file into memory; a missing or locked file throws here, outside the
        /// try, and is not caught.
        /// </summary>
        public static bool SyncUp_Logfile() {
            string logpath = Path.Combine(SettingsReader.LogDirectory, "log.txt");
            byte[] data = File.ReadAllBytes(logpath);
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("data", new FormUpload.FileParameter(data));
            try
            {
                // Success means only that the post did not throw; the reply body is not examined.
                string content = FormUpload.MultipartFormDataPost(SettingsReader.UrlSyncupLog, "Bio-client", parameters);
                Logger.log("SyncUp_Logfile", "Enviou log com sucesso!");
            }
            catch (WebException e)
            {
                Logger.log("SyncUp_Logfile", "Erro enviando log: " + e.Message);
                return false;
            }
            return true;
        }



        /// <summary>
        /// Sends every file in both data directories, one at a time, deleting each one the server
        /// marks as deletable.
        /// </summary>
        public static bool SyncUp(out string error)
        {
            error = "";
            bool retrying = false;
            string[] dirs = {
                SettingsReader.DataDirectory,
                SettingsReader.Directory
            }; 
            foreach(string dir in dirs) {
                foreach(string filePath in Directory.EnumerateFiles(dir)) {
                    // Find minutea
                    string path = Path.Combine(dir,filePath);
                    byte[] minutea = File.ReadAllBytes(path);

                    bool canDelete,needlogin;
                    if (SyncUp_Upload(SettingsReader.UrlSyncup, minutea, out error, out canDelete, out needlogin, false)) {
                        Logger.log("SyncUp", "Enviou minutea " + path + " com sucesso..");
                        if (canDelete) {
                            Logger.log("SyncUp", "apagando arquivo..");
                            File.Delete(path);
                        } 
                       // A success clears the failure flag, so only two failures in a row stop the
                       // pass.
                       retrying = false;
                    } else {
                        if (needlogin) {
                            // Logs in again so the next file is sent with a fresh session.
                            Login.VerifyLogin(SettingsReader.Username, SettingsReader.Password);
                        }
                        
                        // The server may allow deletion even when it reports failure, and the file
                        // is removed in that case too.
                        if (canDelete) {
                            Logger.log("SyncUp","apagando arquivo..");
                            File.Delete(path);
                        }

                        // A failed file is not sent again; the loop moves to the next file, and a
                        // second consecutive failure returns false and leaves the rest on disk for
                        // a later pass.
                        if (retrying) {
                            Logger.log("SyncUp","Falhou enviando minutea.. abortando..");
                            return false;
                        }
                        Logger.log("SyncUp","Falhou enviando minutea.. tentando de novo..");
                        retrying = true;
                    }
                }            
            }

            // error holds the message of the last upload, so a single failure on the last file
            // still ends here with true.
            return true;
        }

        // Accepts a list of strings where each item is an "old,new" datetime pair
        private static bool SyncTimechangesUpload(List<string> changes, out string error)
        {

            Dictionary<string,object> parameters = new Dictionary<string,object>();
            // Fields are named "mudanca[0]", "mudanca[1]" and so on in list order; an empty list
            // posts no fields.
            for (int i = 0;i < changes.Count;i++) {
                parameters.Add("mudanca[" + i + "]", changes[i]);
            }

            try {
                FormUpload.MultipartFormDataPost(SettingsReader.UrlSyncTimechanges,"Bio-client",parameters);
                error = "";
            } catch (WebException e) {
                error = e.Message;
                Logger.log("SyncTSUpload", e.Message + " : " + SettingsReader.UrlSyncTimechanges);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Posts the patient code, justification and type, recognising an expired session by the
        /// "REST:status:erro" marker in the reply.
        /// </summary>
        public static bool DesligarPacient(long pacienteId, int type, string justification, out string error, bool firstRun = true)
        {
            Dictionary<string,object> parameters = new Dictionary<string,object>();
            parameters.Add("codigoPaciente", pacienteId);
            parameters.Add("descricao", justification);
            parameters.Add("tipoDespacho",type);

            try
            {
                string response = FormUpload.MultipartFormDataPost(SettingsReader.UrlDesligar, "Bio-client", parameters);
                if (response.Contains("REST:status:erro"))
                {
                    // The re-login reads the credentials from Properties.Settings, not from
                    // SettingsReader as SyncUp does.
                    string username = Properties.Settings.Default["username"] as string;
                    string password = Properties.Settings.Default["password"] as string;
                    if (firstRun && Login.VerifyLogin(username,password))
                    {
                        // The retry after a successful re-login happens only once.
                        return DesligarPacient(pacienteId,type,justification,out error, firstRun: false);
                    }
                    error = "Erro desligando acolhido";
                    return false;
                }
                error = "";
            }
            catch (WebException e)
            {
                Logger.log("DesligarPaciente", e.Message);
                error = e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opening or reading the Security log is not wrapped in a try here, so its exceptions
        /// reach the caller.
        /// </summary>
        public static bool SyncTimechanges(out string error) {
            List<string> mudancas = RetrieveTimechanges();
            return SyncTimechangesUpload(mudancas, out error);
        }

        private static List<string> RetrieveTimechanges() {
            List<string> mudancas = new List<string>();
            using (EventLog el = new EventLog("Security"))
            {
                EventLogEntryCollection entries = el.Entries;

                EventLogEntry lastEntry = entries[entries.Count - 1];
                // Only the newest 1000 entries are scanned, e.g. with 2500 entries i runs from
                // 1500 to 2499.
                for (int i = Math.Max(0, entries.Count - 1000); i < entries.Count; i++)
                {
                    // Entries whose replacement string 1 is "LOCAL SERVICE" are ignored.
                    if (entries[i].InstanceId == 4616 && !entries[i].ReplacementStrings[1].Equals("LOCAL SERVICE"))
                    {
                        // Strings 4 and 5 are parsed with the current culture as the old and new
                        // time.
                        DateTime oldT = DateTime.Parse(entries[i].ReplacementStrings[4]);
                        DateTime newT = DateTime.Parse(entries[i].ReplacementStrings[5]);


                        TimeSpan diff = oldT - newT;

                        // Changes of up to 5 minutes either way are dropped: 10:00 to 10:03 is
                        // skipped, 10:00 to 10:07 is kept.
                        if (Math.Abs(diff.TotalMinutes) > 5)
                        {
                            // Both times are written with the default DateTime text, giving the
                            // "old,new" pair SyncTimechangesUpload expects.
                            mudancas.Add(oldT + "," + newT);
                        }
                    }
                }
            }
            return mudancas;
        }
    }
}
