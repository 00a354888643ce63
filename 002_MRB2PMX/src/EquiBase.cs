/*
 * Per-slot equipment state arrays sized from the slot enums, plus a container pairing both sets
 * for saving.
 */
namespace MRB2PMX
{
    using System;

    //---------------------------------------------------------------
    // Pmxモデルの装備変数
    //---------------------------------------------------------------
    public class EcoCharaData
    {
        public string[] ItemId;
        public string[] ItemName;
        public EquiTypeName[] EquiType;
        bool[] IsTwoHand;
        public 装備箇所[] Root;

        /// <summary>
        /// Indexes by the enum's integer value, so every 装備箇所 value must lie between 0 and the
        /// member count minus 1.
        /// </summary>
        public bool GetIsTwoHand(装備箇所 equiNum)
        {
            return IsTwoHand[(int)equiNum];
        }
        public void SetIsTwoHand(装備箇所 equiNum,bool isTwoHand)
        {
            IsTwoHand[(int)equiNum] = isTwoHand;
        }

        public EcoCharaData()
        {

            // Each array has one entry per name in 装備箇所. Every slot starts empty, with name "-",
            // type NOTHING, no two-hand flag and root 該当なし.
            int slotCount = Enum.GetNames(typeof(装備箇所)).Length;

            this.ItemId = new string[slotCount];
            this.ItemName = new string[slotCount];
            this.EquiType = new EquiTypeName[slotCount];
            this.IsTwoHand = new bool[slotCount];
            this.Root = new 装備箇所[slotCount];

            for (int i = 0; i < this.ItemId.Length; i++)
            {
                this.ItemId[i] = "";
                this.ItemName[i] = "-";
                this.EquiType[i] = EquiTypeName.NOTHING;
                this.IsTwoHand[i] = false;
                this.Root[i] = 装備箇所.該当なし;
            }
        }
        //-----------------------------------------------------------------
        // クローン
        //-----------------------------------------------------------------
        public EcoCharaData Clone()
        {
            // MemberwiseClone would share the arrays, so each array is copied. Editing the clone
            // then leaves the original unchanged.
            EcoCharaData ad = (EcoCharaData)this.MemberwiseClone();
            ad.ItemId = (string[])this.ItemId.Clone();
            ad.ItemName = (string[])this.ItemName.Clone();
            ad.EquiType = (EquiTypeName[])this.EquiType.Clone();
            ad.IsTwoHand = (bool[])this.IsTwoHand.Clone();
            ad.Root = (装備箇所[])this.Root.Clone();

            return ad;
        }
    }

    //---------------------------------------------------------------
    // 各deqvariation用変数
    //---------------------------------------------------------------
    public class EcoCharaData2
    {
        public EcoCharaData2()
        {
            // dequipvaliation.csv は今まで通り
            // equipvariation.csv で追加された部分が、EcoCharaData2 に収納されている

            int slotCount = Enum.GetNames(typeof(装備箇所2)).Length;

            Equi = new int[slotCount];
            EquiName = new string[slotCount];
            EquiType = new EquiTypeName[slotCount];
                
            for (int i = 0; i < Equi.Length; i++)
            {
                // -1 marks a slot with no selection. The two slots set after the loop start at 1
                // and 0 instead.
                Equi[i] = -1;
                EquiName[i] = "-";
                EquiType[i] = EquiTypeName.NOTHING;
            }

            Equi[(int)装備箇所2.髪式] = 1;      // 髪型はnothingにしていると表示されないので１つにする
            Equi[(int)装備箇所2.頭頂] = 0;     // 頭頂系は[0]に
        }
        public int[] Equi;
        public string[] EquiName;
        public EquiTypeName[] EquiType;
    }
    //---------------------------------------------------------------
    public class SavedData
    {
        /// <summary>
        /// Holds both equipment sets together.
        /// </summary>
        public EcoCharaData ed;
        public EcoCharaData2 ed2;
    }
}
