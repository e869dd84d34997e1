// Stand-in for CommonQuery, the ERP's query component: INetCommonQuery and one implementation on a
// company's SQLite database whose Post inserts the new row into TableName, the values as parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;

namespace CommonQuery
{
    public interface INetCommonQuery
    {
        void Execute(string sql);
        string TableName { get; set; }
        NetStrings MasterFields { get; }
        string SQLText { get; set; }
        void Open();
        void Insert();
        NetQueryField FieldByName(string name);
        void Post();
    }

    /// <summary>A list of lines, read and written as one text or added to a line at a time.</summary>
    public class NetStrings
    {
        readonly List<string> satirlar = new List<string>();

        public string Text
        {
            get { return string.Join("\r\n", satirlar); }
            set
            {
                satirlar.Clear();
                satirlar.AddRange((value ?? "").Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        public void Add(string satir) { satirlar.Add(satir); }
    }

    public class NetQueryField
    {
        readonly Dictionary<string, object> satir;
        readonly string ad;

        internal NetQueryField(Dictionary<string, object> satir, string ad) { this.satir = satir; this.ad = ad; }

        public int AsInteger
        {
            get { return Convert.ToInt32(satir[ad]); }
            set { satir[ad] = value; }
        }

        public string AsString
        {
            get { return Convert.ToString(satir[ad]); }
            set { satir[ad] = value; }
        }
    }

    public class NetCommonQuery : INetCommonQuery
    {
        readonly NetOpenX.Sirket sirket;
        List<string> alanlar = new List<string>();
        Dictionary<string, object> yeniSatir;

        public NetCommonQuery(NetOpenX.Sirket srkt) { sirket = srkt; }

        public string TableName { get; set; }
        public NetStrings MasterFields { get; } = new NetStrings();
        public string SQLText { get; set; }

        public void Execute(string sql)
        {
            using (var connection = sirket.Baglan())
            using (var command = new SqliteCommand(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>Runs SQLText to learn the fields that Insert's row can take.</summary>
        public void Open()
        {
            using (var connection = sirket.Baglan())
            using (var command = new SqliteCommand(SQLText, connection))
            using (var reader = command.ExecuteReader())
                alanlar = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
        }

        public void Insert() { yeniSatir = new Dictionary<string, object>(); }

        public NetQueryField FieldByName(string name)
        {
            string alan = alanlar.FirstOrDefault(a => string.Equals(a, name, StringComparison.OrdinalIgnoreCase));
            if (alan == null) throw new ArgumentException("Field not found: " + name);
            return new NetQueryField(yeniSatir, alan);
        }

        public void Post()
        {
            var adlar = yeniSatir.Keys.ToList();
            string sql = "INSERT INTO " + TableName + " (" + string.Join(", ", adlar) + ") VALUES ("
                + string.Join(", ", adlar.Select((a, i) => "@p" + i)) + ")";
            using (var connection = sirket.Baglan())
            using (var command = new SqliteCommand(sql, connection))
            {
                for (int i = 0; i < adlar.Count; i++) command.Parameters.AddWithValue("@p" + i, yeniSatir[adlar[i]]);
                command.ExecuteNonQuery();
            }
            yeniSatir = null;
        }
    }
}
