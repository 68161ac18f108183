// MakeData: writes the data that ships beside DalveVex.exe, all of it placeholder art and sample data.
//   iswa.dat         the symbol image archive that ISWA.LoadSymbols reads: one plain outlined box per code
//   iswa2010data.db  the ISWA code tables: symbolgroup, basesymbol and symbol (the sizes of the boxes)
//   swdic.db         a small sample dictionary: data/swdic.sql plus the SymbolSize of every code
// Every symbol code comes from the tables in src/SSS.cs, read through reflection; none is typed here.
// Usage: mono MakeData.exe <output folder> [other swdic.sql]
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DalveVex.MakeData
{
    class Program
    {
        // The placeholder box: every symbol image has this size.
        const int BoxWidth = 20;
        const int BoxHeight = 20;

        // One base symbol serial (a base symbol's variation), with its group's ordinal 1..30.
        class BaseSymbol
        {
            public int Serial, GroupCode, Cat, Grp, Bas, Var;
        }

        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: MakeData <output folder> [swdic.sql]");
                return 1;
            }
            string outDir = args[0];
            string sql = args.Length > 1 ? File.ReadAllText(args[1]) : ReadResource("swdic.sql");
            Directory.CreateDirectory(outDir);

            var groupKeys = ReadTable("symbolgroup").Keys.OrderBy(k => k).ToList();
            var bases = ReadSymbols(groupKeys);

            int entries = WriteArchive(Path.Combine(outDir, "iswa.dat"), bases);
            WriteIswaDb(Path.Combine(outDir, "iswa2010data.db"), groupKeys, bases);
            WriteDictionary(Path.Combine(outDir, "swdic.db"), sql, bases);

            Console.WriteLine("MakeData: {0} base symbols, {1} archive entries -> {2}", bases.Count, entries, outDir);
            return 0;
        }

        static string ReadResource(string name)
        {
            using (var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(name)))
            {
                return reader.ReadToEnd();
            }
        }

        static Dictionary<int, int> ReadTable(string name)
        {
            FieldInfo field = typeof(SSS).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
            return (Dictionary<int, int>)field.GetValue(null);
        }

        /// <summary>
        /// symbolgroup key: category * 10 + group, so 11..19 are category 1 groups 1..9, 20 is its
        /// group 10, 21..30 are category 2 groups 1..10, 31 is category 3 group 1, and so on.
        /// </summary>
        static void SplitGroupKey(int key, out int cat, out int grp)
        {
            cat = (key - 1) / 10;
            grp = key - cat * 10;
        }

        /// <summary>
        /// symbolgroup maps a group key to the serial of its first base symbol; baseSymbol maps that
        /// serial * 60 + base number to the base symbol's serial. The gap to the next serial is the
        /// number of variations (the last base symbol has one).
        /// </summary>
        static List<BaseSymbol> ReadSymbols(List<int> groupKeys)
        {
            var groups = ReadTable("symbolgroup");
            var baseKeys = ReadTable("baseSymbol").OrderBy(kv => kv.Value).ToList();
            var list = new List<BaseSymbol>();

            for (int i = 0; i < baseKeys.Count; i++)
            {
                int groupSerial = (baseKeys[i].Key - 1) / 60;
                int groupKey = groups.First(g => g.Value == groupSerial).Key;
                int first = baseKeys[i].Value;
                int next = i + 1 < baseKeys.Count ? baseKeys[i + 1].Value : first + 1;

                for (int serial = first; serial < next; serial++)
                {
                    var b = new BaseSymbol { Serial = serial, GroupCode = groupKeys.IndexOf(groupKey) + 1 };
                    SplitGroupKey(groupKey, out b.Cat, out b.Grp);
                    b.Bas = baseKeys[i].Key - groupSerial * 60;
                    b.Var = serial - first + 1;
                    // The table's own lookup must give the serial back, and serials run 1, 2, 3...
                    if (SSS.SerialBaseSymbol(b.Cat, b.Grp, b.Bas, b.Var) != serial || serial != list.Count + 1)
                    {
                        throw new InvalidDataException("SSS tables: serial " + serial + " does not round-trip");
                    }
                    list.Add(b);
                }
            }
            return list;
        }

        static uint Code(BaseSymbol b, int fill, int rot)
        {
            return SSS.Fields2uint(b.Cat, b.Grp, b.Bas, b.Var, fill, rot);
        }

        /// <summary>
        /// stored: the rotations the archive holds (all 16 where GetMaxRotation is -1, 1 where it is
        /// 1, else 1 and 2, which ISWA.GetImage turns into 3..16). Otherwise the rotations the
        /// program can show: 1 where GetMaxRotation is 1, else 1..16.
        /// </summary>
        static IEnumerable<int> Rotations(BaseSymbol b, bool stored)
        {
            int max = SSS.GetMaxRotation(Code(b, 1, 1));
            return Enumerable.Range(1, max == 1 ? 1 : max == -1 || !stored ? 16 : 2);
        }

        /// <summary>
        /// Transparent inside, black 1px outline: ISWA.SetColor repaints the outline.
        /// </summary>
        static byte[] BoxPng()
        {
            using (var bmp = new Bitmap(BoxWidth, BoxHeight, PixelFormat.Format32bppArgb))
            using (var ms = new MemoryStream())
            {
                for (int x = 0; x < BoxWidth; x++)
                {
                    for (int y = 0; y < BoxHeight; y++)
                    {
                        bool edge = x == 0 || y == 0 || x == BoxWidth - 1 || y == BoxHeight - 1;
                        bmp.SetPixel(x, y, edge ? Color.Black : Color.Transparent);
                    }
                }
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// UInt16 count, then per entry: UInt32 symbol code, UInt16 byte length, PNG bytes.
        /// </summary>
        static int WriteArchive(string path, List<BaseSymbol> bases)
        {
            byte[] png = BoxPng();
            var codes = new List<uint>();
            foreach (BaseSymbol b in bases)
            {
                for (int fill = 1; fill <= 6; fill++)
                {
                    codes.AddRange(Rotations(b, true).Select(rot => Code(b, fill, rot)));
                }
            }
            if (codes.Count > ushort.MaxValue)
            {
                throw new InvalidDataException("too many archive entries: " + codes.Count);
            }

            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write((ushort)codes.Count);
                foreach (uint code in codes)
                {
                    writer.Write(code);
                    writer.Write((ushort)png.Length);
                    writer.Write(png);
                }
            }
            return codes.Count;
        }

        static SQLiteConnection NewDatabase(string path)
        {
            File.Delete(path);
            var conn = new SQLiteConnection("Data Source=" + path + "; Version=3;");
            conn.Open();
            return conn;
        }

        static void Execute(SQLiteCommand cmd, string sql, params object[] values)
        {
            cmd.CommandText = sql;
            cmd.Parameters.Clear();
            foreach (object v in values)
            {
                cmd.Parameters.AddWithValue(null, v);
            }
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// basesymbol.code is 0x100 + serial - 1, as in SignPuddle keys ("S100" is serial 1);
        /// sg_code and symbolgroup.code are the group's ordinal 1..30.
        /// </summary>
        static void WriteIswaDb(string path, List<int> groupKeys, List<BaseSymbol> bases)
        {
            using (SQLiteConnection conn = NewDatabase(path))
            using (SQLiteTransaction tr = conn.BeginTransaction())
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                Execute(cmd, "CREATE TABLE symbolgroup (code INTEGER PRIMARY KEY, cat_num INTEGER, grp_num INTEGER)");
                Execute(cmd, "CREATE TABLE basesymbol (code INTEGER PRIMARY KEY, sg_code INTEGER, bas_num INTEGER, var_num INTEGER)");
                Execute(cmd, "CREATE TABLE symbol (bs_code INTEGER, fill INTEGER, rot INTEGER, w INTEGER, h INTEGER, PRIMARY KEY (bs_code, fill, rot))");

                for (int i = 0; i < groupKeys.Count; i++)
                {
                    int cat, grp;
                    SplitGroupKey(groupKeys[i], out cat, out grp);
                    Execute(cmd, "INSERT INTO symbolgroup VALUES (?, ?, ?)", i + 1, cat, grp);
                }
                foreach (BaseSymbol b in bases)
                {
                    int code = 0x100 + b.Serial - 1;
                    Execute(cmd, "INSERT INTO basesymbol VALUES (?, ?, ?, ?)", code, b.GroupCode, b.Bas, b.Var);
                    for (int fill = 1; fill <= 6; fill++)
                    {
                        foreach (int rot in Rotations(b, false))
                        {
                            Execute(cmd, "INSERT INTO symbol VALUES (?, ?, ?, ?, ?)", code, fill, rot, BoxWidth, BoxHeight);
                        }
                    }
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Runs swdic.sql, then adds a SymbolSize row for every symbol code the program can show (a
        /// saved sign may use any of them), and sets each spelled sign's Width and Height to the
        /// extent of its symbols.
        /// </summary>
        static void WriteDictionary(string path, string sql, List<BaseSymbol> bases)
        {
            using (SQLiteConnection conn = NewDatabase(path))
            using (SQLiteTransaction tr = conn.BeginTransaction())
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                Execute(cmd, sql);

                foreach (BaseSymbol b in bases)
                {
                    for (int fill = 1; fill <= 6; fill++)
                    {
                        foreach (int rot in Rotations(b, false))
                        {
                            Execute(cmd, "INSERT INTO SymbolSize (SSS, Width, Height) VALUES (?, ?, ?)",
                                SSS.ToString(Code(b, fill, rot)), BoxWidth, BoxHeight);
                        }
                    }
                }

                Execute(cmd, "UPDATE Signs SET "
                    + "Width = (SELECT MAX(p.pos_x + z.Width) - MIN(p.pos_x) FROM Spelling p JOIN SymbolSize z ON z.SSS = p.SSS WHERE p.SignID = Signs.SignID), "
                    + "Height = (SELECT MAX(p.pos_y + z.Height) - MIN(p.pos_y) FROM Spelling p JOIN SymbolSize z ON z.SSS = p.SSS WHERE p.SignID = Signs.SignID) "
                    + "WHERE SignID IN (SELECT SignID FROM Spelling)");
                tr.Commit();
            }
        }
    }
}
