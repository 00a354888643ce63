/*
 * Builds an id-keyed table of NPC records from npc.csv and then npc2.csv. Each record's name and
 * 40 attribute slots are filled from the npcpict.csv or monsterpict.csv row whose first column
 * matches the NPC's picture id. Both picture tables are indexed before the NPC files are walked,
 * so an id present in both NPC files ends up with its npc2.csv values. The getters only read what
 * the constructor built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MRB2PMX
{
    /// <summary>
    /// One NPC entry; the constructor always sets Type to empty, MotionTbl to "0" and Attr to a new
    /// 40-element array.
    /// </summary>
    class NpcData
    {
        public string Name;
        public string Type;
        public float Scaling;
        public string Motion;
        public string MotionTbl;
        public string[] Attr;
    }

    class NpcDataClass
    {
        /// <summary>
        /// Holds ids in the order they were added; an id repeated within or across the files
        /// appears here more than once, though Data keeps only the last record.
        /// </summary>
        private string[] AllId;
        private Dictionary<string, NpcData> Data = new Dictionary<string, NpcData>();
        public NpcDataClass(EcoSearch es)
        {
            List<string> list = new List<string>();
            Csv mon_pic, npc_pic, npc, npc2;
            Dictionary<string, int> npc_pic_name = new Dictionary<string, int>();
            Dictionary<string, int> mon_pic_name = new Dictionary<string, int>();

            // npcpict.csv is held in mon_pic and indexed by npc_pic_name; only the first row for
            // each id is kept, so a later duplicate id never wins.
            mon_pic = new Csv(es); mon_pic.ReadEcoCsv("npcpict.csv");
            for (int i = mon_pic.row, ii = 0; ii < i; ii++)
            {
                string nameid = mon_pic.matrix[ii, 0];
                if (!npc_pic_name.ContainsKey(nameid))
                {
                    npc_pic_name[nameid] = ii;
                }
            }

            // monsterpict.csv is held in npc_pic and indexed by mon_pic_name, again keeping the
            // first row per id.
            npc_pic = new Csv(es); npc_pic.ReadEcoCsv("monsterpict.csv");
            Csv monster = new Csv(es);monster.ReadEcoCsv("monster.csv");
            for (int i = npc_pic.row, ii = 0; ii < i; ii++)
            {
                string nameid = npc_pic.matrix[ii, 0];
                if (!mon_pic_name.ContainsKey(nameid))
                {
                    mon_pic_name[nameid] = ii;
                }
            }

            npc = new Csv(es); npc.ReadEcoCsv("npc.csv");
            for (int i = npc.row, ii = 0; ii < i; ii++)
            {
                NpcData Npc = new NpcData();
                int index;
                // Column layout used for npc.csv and npc2.csv: 0 id, 1 name, 6 scaling, 9 picture
                // id, 10 motion.
                string npcid = npc.matrix[ii, 0];
                Npc.Name = npc.matrix[ii, 1];
                string pict_id = npc.matrix[ii, 9];
                // Rows without a picture id are skipped, so they get no record and no entry in
                // AllId.
                if (pict_id == "")
                    continue;
                // Scaling falls back to 1 when column 6 does not parse or parses as 0; e.g. an
                // empty cell or "0" both give 1.
                if (!float.TryParse(npc.matrix[ii, 6], out Npc.Scaling))
                {
                    Npc.Scaling = 1;
                }
                if (Npc.Scaling == 0) Npc.Scaling = 1;
                Npc.Motion = npc.matrix[ii, 10];
                Npc.MotionTbl = "0";
                Npc.Type = "";
                Npc.Attr = new string[40];
                // npcpict.csv is tried first: its column 1 fills an empty name, its columns 2 to
                // 39 go into slots 2 to 39, and slots 0 and 1 stay empty, so a matched row needs
                // at least 40 columns.
                if (npc_pic_name.TryGetValue(pict_id, out index))
                {
                    if (Npc.Name == "")
                    {
                        Npc.Name = mon_pic.matrix[index, 1];
                    }
                    Npc.Attr[0] = "";
                    Npc.Attr[1] = "";
                    for (int j = 2; j < 40; j++)
                    {
                        Npc.Attr[j] = mon_pic.matrix[index, j];
                    }
                }
                else if (!mon_pic_name.TryGetValue(pict_id, out index))
                {
                    // No picture row matched, so all 40 slots become empty strings rather than
                    // staying null.
                    for (int j = 0; j < 40; j++)
                        Npc.Attr[j] = "";
                }
                else
                {
                    if (Npc.Name == "")
                    {
                        Npc.Name = npc_pic.matrix[index, 1];
                    }
                    Npc.Attr[0] = "";
                    Npc.Attr[1] = "";
                    for (int j = 2; j < 40; j++)
                    {
                        Npc.Attr[j] = npc_pic.matrix[index, j];
                    }
                }

                // Assigning by key overwrites an earlier record with the same id instead of
                // throwing, while list still gains the id again.
                Data[npcid] = Npc;
                list.Add(npcid);
            }


            // npc2.csv follows the same layout and rules; its last two branches are swapped
            // relative to the loop above but pick the same table for the same id.
            npc2 = new Csv(es); npc2.ReadEcoCsv("npc2.csv");
            for (int i = npc2.row, ii = 0; ii < i; ii++)
            {
                NpcData Npc = new NpcData();
                int index;
                string npcid = npc2.matrix[ii, 0];
                Npc.Name = npc2.matrix[ii, 1];
                string pict_id = npc2.matrix[ii, 9];
                if (pict_id == "")
                    continue;
                if (!float.TryParse(npc2.matrix[ii, 6], out Npc.Scaling))
                {
                    Npc.Scaling = 1;
                }
                if (Npc.Scaling == 0) Npc.Scaling = 1;
                Npc.Motion = npc2.matrix[ii, 10];
                Npc.MotionTbl = "0";
                Npc.Type = "";
                Npc.Attr = new string[40];
                if (npc_pic_name.TryGetValue(pict_id, out index))
                {
                    if (Npc.Name == "")
                    {
                        Npc.Name = mon_pic.matrix[index, 1];
                    }
                    Npc.Attr[0] = "";
                    Npc.Attr[1] = "";
                    for (int j = 2; j < 40; j++)
                    {
                        Npc.Attr[j] = mon_pic.matrix[index, j];
                    }
                }
                else if (mon_pic_name.TryGetValue(pict_id, out index))
                {
                    if (Npc.Name == "")
                    {
                        Npc.Name = npc_pic.matrix[index, 1];
                    }
                    Npc.Attr[0] = "";
                    Npc.Attr[1] = "";
                    for (int j = 2; j < 40; j++)
                    {
                        Npc.Attr[j] = npc_pic.matrix[index, j];
                    }
                }
                else
                {
                    for (int j = 0; j < 40; j++)
                        Npc.Attr[j] = "";
                }
                Data[npcid] = Npc;
                list.Add(npcid);
            }
            AllId = list.ToArray();
        }
        /// <summary>
        /// Like GetMotion, GetName and GetAttr, this indexes Data directly and throws
        /// KeyNotFoundException for an id that was skipped or never read.
        /// </summary>
        public string GetMotionTbl(string id)
        {
            return Data[id].MotionTbl;
        }
        public string GetMotion(string id)
        {
            return Data[id].Motion;
        }
        public string GetName(string id)
        {
            return Data[id].Name;
        }
        /// <summary>
        /// Returns the stored array itself, so a caller's changes to its slots show up in later
        /// calls.
        /// </summary>
        public string[] GetAttr(string id)
        {
            return Data[id].Attr;
        }
        /// <summary>
        /// Unlike the other getters, an unknown id yields the neutral scale 1 instead of an
        /// exception.
        /// </summary>
        public float GetScaling(string id)
        {
            NpcData Npc;
            bool pos = Data.TryGetValue(id, out Npc);
            if (pos) return Npc.Scaling;
            return 1;
        }
        public string[] GetAllId()
        {
            return AllId;
        }
    }
}
