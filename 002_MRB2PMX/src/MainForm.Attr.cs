/*
 * Builds the 40-slot attribute array that lists a model's parts and the per-index motion file
 * lists, then loads both into the model. SetAttr is the entry point: it resets Attr and
 * motion_csv, picks a loader by model type, applies the returned scale, and passes motion_csv to
 * the model through SetMotionFile. Each loader fills Attr, calls Em.OpenEcoModel, and usually
 * fills motion_csv itself; for PCs, SetMotionToPC builds the motions afterwards through
 * SetAttrToMotion. Each motion index gets a body entry with an empty subName, taken from slot 2 or
 * from the tribe/sex prefix, plus one entry per filled part slot 5..32 with subName "s" + (j - 5).
 * When a file is missing, the lookup falls back to names ending in "111". IsSetMotion and motionSp
 * form a one-shot override of motion index 0 that every motion builder here checks and clears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D9;

namespace MRB2PMX
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns the key that SetAttrToMotion uses to index chr_link_act_tbl. The partner slot's
        /// item counts only when partner is true and its type is RIDE_PARTNER or RIDE_PET_ROBOT;
        /// otherwise the right-hand item is used. When neither slot holds a name, the result is
        /// "0"; otherwise it is CharaData.GetMotion of the chosen name. For example, with
        /// partner=false and a right-hand item, only that item decides the type.
        /// </summary>
        public string GetMotionType(bool partner = true)
        {
            string Equi1 = "";
            // The type is read even when partner is false; in that case it is simply ignored.
            EquiTypeName EquiType = Ec.GetEquiType(装備箇所.パートナー);

            if (partner == true)
                if (EquiType == EquiTypeName.RIDE_PARTNER || EquiType == EquiTypeName.RIDE_PET_ROBOT)
                    Equi1 = Ec.GetEqui(装備箇所.パートナー);
            // This also covers a qualifying partner type whose item name is empty, so the right
            // hand is still tried.
            if (Equi1 == "")
                Equi1 = Ec.GetEqui(装備箇所.右手).ToString();

            string Type = "";
            // With nothing equipped, the key "0" is what reaches the chr_link_act_tbl lookup in
            // SetAttrToMotion.
            if (Equi1 == "")
                Type = "0";
            else
                Type = CharaData.GetMotion(Equi1);
            return Type;
        }

        /// <summary>
        /// ハッシュから装備データを取得する
        /// </summary>
        /// <param name="type"></param>
        private void SetAttr(int type)
        {
            // New arrays are created on every call, so values from the previously shown model
            // cannot carry over. The 40 slots match the fixed 0..39 loops used by the loaders.
            // Only Attr is filled with empty strings; the other arrays keep null entries until a
            // loader replaces them.
            Attr = new string[40];
            RidePartnertAttr = new string[40];
            PartnertAttr = new string[40];
            EffectAttr = new string[40];
            // motion_csv starts with motion_num null lists. Loaders that build motions replace
            // each one. The DEM and OTHER paths leave them null, and SetMotionFile passes those on
            // as null inner arrays.
            motion_csv = new List<Motion>[motion_num];
            for (int i = 0; i < Attr.Length; i++)
                Attr[i] = "";
            // Scaling is reset so that the PC, DEM, map and OTHER paths, which do not return a
            // scale, render at 1.
            Scaling = 1;
            switch (type)
            {
                case ModelTypeName.PC:
                    // PC motions are built only when the main model opened. On failure the error
                    // text is already in OutputBox, and motion_csv stays all null.
                    if (SetAttrToPC())
                        SetMotionToPC();

                    break;
                case ModelTypeName.MONS:
                    // The monster, furniture and NPC loaders return 1 when the model fails to
                    // open; otherwise they return the scale from their data table.
                    Scaling = SetAttrToMonster();
                    break;

                case ModelTypeName.FURNITURE:
                    Scaling = SetAttrToFurniture();
                    break;
                case ModelTypeName.NPC:
                    Scaling = SetAttrToNpc();
                    break;

                case ModelTypeName.DEM:
                    SetAttrToDEM();
                    break;
                case ModelTypeName.NPCMAP:
                case ModelTypeName.NPCPARTNER:
                    SetAttrToMap(type);
                    break;
                case ModelTypeName.OTHER:
                    SetAttrToOther();
                    break;
            }
            // The scale and motion steps run even when the model failed to load, so SetMotionFile
            // reports Em.errMessage a second time in that case.
            Ev.SetScale(ModelType.Main, Scaling);
            // Only the main model Em receives motion_csv here. Partner models are given motions
            // separately through SetPartnerMotion inside SetAttrToPC.
            SetMotionFile(Em);
        }

        /// <summary>
        /// Serves both NPCMAP and NPCPARTNER. The type argument picks which ViewData table supplies
        /// the row, and the row's slot 40 holds the chr_act_tbl key used for the motions.
        /// </summary>
        private void SetAttrToMap(int type)
        {
            //地図モード
            if (Ec.GetEqui(0) != "")
            {
                // Copies slots 0..39 of the row into Attr. Because slot 40 is read below, the row
                // needs at least 41 entries.
                string EquiName = Ec.GetEqui(0);
                for (int i = 0; i < 40; i++)
                {
                    Attr[i] = ViewData[type][EquiName][i];
                }
                // The skeleton slot is forced to this value whatever the row holds; the PC,
                // monster, furniture and NPC loaders do the same.
                Attr[ModelAttrClass.SKELTON] = "00_00_00";
            }

            // With no item selected, Attr is still all empty strings and is opened as it stands.
            if (Em.OpenEcoModel(Attr, 1, "") == false)
            {
                OutputBox.Text += Em.errMessage;
                return;
            }

            // Motion is declared outside the loop. When the item is not in ViewData[type], every
            // index reuses this starting "111" instead of a table value.
            string Motion = "111";

            for (int i = 0; i < motion_num; i++)
            {
                string EquiName = Ec.GetEqui(0);
                motion_csv[i] = new List<Motion>();

                // Element i of chr_act_tbl[row[40]] gives the motion name for index i.
                if (ViewData[type].ContainsKey(EquiName))
                {
                    string MonsMotion = ViewData[type][EquiName][40];
                    try
                    {
                        // A missing table key is caught and turned into "", so the first lookup
                        // becomes a name ending in "_.MRB". If that is not found, the 111 fallback
                        // below is tried.
                        Motion = chr_act_tbl[MonsMotion][i];
                    }
                    catch (KeyNotFoundException)
                    {
                        Motion = "";
                    }
                    // One-shot override: at index 0 the table value is replaced by motionSp, and
                    // the flag is cleared, so later loads go back to the table.
                    if (i == 0 && IsSetMotion == true)
                    {
                        IsSetMotion = false;
                        Motion = motionSp;
                    }
                }
                //モーションファイル特定＆ファイルが無いなら111に設定する
                string[] temp = Attr[2].Split('_');
                // The body motion is built from the first two segments of slot 2. Example: Attr[2]
                // "12_34_56" with Motion "120" gives "12_34_120.MRB", falling back to
                // "12_34_111.MRB". A value with fewer than two segments adds no body entry.
                if (temp.Length >= 2)
                {
                    String path1 = temp[0] + "_" + temp[1] + "_" + Motion + ".MRB";
                    Motion motion = new Motion();
                    motion.subName = "";
                    // SearchEcoFile returns null for a name it cannot find; every branch in this
                    // file relies on that.
                    path1 = Es.SearchEcoFile(path1);
                    if (path1 != null)
                    {
                        motion.motion = path1;
                        motion_csv[i].Add(motion);
                    }
                    else
                    {
                        // When neither the motion file nor the 111 file exists, this index gets no
                        // body entry.
                        path1 = temp[0] + "_" + temp[1] + "_" + "111.MRB";
                        path1 = Es.SearchEcoFile(path1);
                        if (path1 != null)
                        {
                            motion.motion = path1;
                            motion_csv[i].Add(motion);
                        }
                    }
                }
                //combine
                for (int j = 5; j <= 32; j++)
                {
                    // Only "" is skipped. A "null" value splits into one segment and is then
                    // dropped by the three-segment check.
                    if (Attr[j] != "")
                    {

                        temp = Attr[j].Split('_');
                        // Example: slot 7 holding "30_01_02" with Motion "120" looks up
                        // "30_01_02_120.MRB", then "30_01_02_111.MRB". On success the entry's
                        // subName is "s02".
                        if (temp.Length >= 3)
                        {
                            Motion motion = new Motion();
                            string path2 = temp[0] + "_" + temp[1] + "_" + temp[2] + "_" + Motion + ".MRB";
                            path2 = Es.SearchEcoFile(path2);
                            if (path2 != null)
                            {
                                motion.motion = path2;
                                // subName "s00".."s27" records which part slot (j - 5) the motion
                                // belongs to.
                                motion.subName = "s" + (j - 5).ToString("00");
                                motion_csv[i].Add(motion);
                            }
                            else
                            {
                                path2 = temp[0] + "_" + temp[1] + "_" + temp[2] + "_111.MRB";
                                path2 = Es.SearchEcoFile(path2);
                                if (path2 != null)
                                {
                                    motion.motion = path2;
                                    motion.subName = "s" + (j - 5).ToString("00");
                                    motion_csv[i].Add(motion);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts each motion list to an array while keeping null lists as null inner arrays, so
        /// the indexes stay aligned with motion_num. The result is then handed to OpenEcoMotion.
        /// </summary>
        private void SetMotionFile(EcoModel model)
        {
            if (motion_csv != null)
            {
                Motion[][] motions = new Motion[motion_csv.Length][];
                for (int i = 0; i < motion_csv.Length; i++)
                {
                    if (motion_csv[i] != null)
                        motions[i] = motion_csv[i].ToArray();
                }
                model.OpenEcoMotion(motions, 1);
            }
            // The outcome is read from Em.errMessage, not from the model argument. In SetAttr
            // these are the same object. This means errors from the earlier OpenEcoModel call also
            // show up here.
            if (Em.errMessage == "")
            {
                OutputBox.Text += "変更が終了しました\r\n";
                return;
            }
            OutputBox.Text += Em.errMessage;
        }

        /// <summary>
        /// Merges every equipped item into Equi, copies it to Attr, and fills in hair, face, head,
        /// halo, wing and tail defaults. It then resolves each part value to a real file name for
        /// the current tribe and sex, loads the partner models, and finally opens Em. It returns
        /// false only when Em fails to open.
        /// </summary>
        private bool SetAttrToPC()
        {
            //すべての装備を上から順番にハッシュにいれていく
            Equi = new string[40];
            // In Equi, "" means unset, while "null" marks a slot that later items may not
            // overwrite, as checked further down.
            for (int i = 0; i < 40; i++)
                Equi[i] = "";

            // Items are applied in EquiNum order, so a later item overwrites an earlier one in the
            // same slot unless that slot is already "null".
            for (int i = 0; i < EquiNum.Length; i++)
            {
                int equiIndex = EquiNum[i];
                if (Ec.GetEqui(equiIndex) != "")
                {
                    string partsName = Ec.GetEqui(equiIndex);

                    // When no attributes exist, the all-null array means nothing is copied,
                    // because null values are skipped below.
                    string[] attr = this.CharaData.GetAttr(partsName);
                    if (attr == null)
                        attr = new string[40];
                    //専用装備で、武器が二刀流ではないとき処理を変える
                    if (equiIndex == 3)
                    {
                        // For the item at equipment index 3 that is not two-handed, "null" in
                        // slots 18 and 29 becomes "". Those slots are then skipped instead of
                        // being locked against the items that follow.
                        if (!this.CharaData.IsTwoHand(partsName))
                        {
                            if (attr[18] == "null")
                                attr[18] = "";
                            if (attr[29] == "null")
                                attr[29] = "";
                        }
                    }

                    for (int j = 0; j < 40; j++)
                    {
                        string at = attr[j];
                        if (at != "" && at != null)
                        {
                            //装備箇所１武器用の処理
                            if (equiIndex == 0)
                            {
                                if (j == 9)
                                {
                                    // When the index 0 item marks slot 9 as "null" and leaves slot
                                    // 23 empty, Equi[23] is set to "null". That locks slot 23
                                    // against every item processed after it.
                                    if (attr[9] == "null" && attr[23] == "")
                                    {
                                        attr[23] = "";
                                        Equi[23] = "null";
                                    }
                                }

                                if (j == 23)
                                {
                                    // Before the index 0 item writes slot 23, any real value
                                    // already there is moved to slot 24. If the same item has its
                                    // own slot 24 value, that value overwrites the moved one at j
                                    // == 24.
                                    if (Equi[23] != "null" && Equi[23] != "")
                                        Equi[24] = Equi[23];
                                }
                            }

                            // A locked "null" slot keeps its marker. Any other slot takes the
                            // item's value.
                            if (Equi[j] != "null")
                            {
                                Equi[j] = at;
                            }
                        }
                    }
                }
            }
            // The three colour slots are not copied into Attr and stay empty. COLOR_LANG is read
            // directly from Equi below as the hair colour.
            for (int i = 0; i < 40; i++)
            {
                string at = Equi[i];
                if (i != ModelAttrClass.COLOR_LANG && i != ModelAttrClass.COLOR_BEASTATACK && i != ModelAttrClass.COLOR_EMITTERATACK)
                {
                    if (at != "")
                        Attr[i] = at;
                }
                else
                    Attr[i] = "";
            }
            // When Wepon is set, both hand point slots are blanked whatever the equipment
            // supplied.
            if (Wepon)
            {
                Attr[ModelAttrClass.HD_PNT] = "";
                Attr[ModelAttrClass.LHD_PNT] = "";
            }
            //髪色の調整
            string hairColor = Equi[ModelAttrClass.COLOR_LANG];
            // The head, forehead and master slots below keep their first six characters and append
            // hairColor. For example, "01_12_03" with hairColor "07" becomes "01_12_07". An empty
            // slot gets a default base such as "01_00_", while a "null" head is kept as is.
            if (hairColor.Length == 1)
                hairColor = "0" + hairColor;
            else if (hairColor.Length == 0)
                hairColor = "00";

            //初期装備と装備解除を変更
            //頭装備
            if (Equi[ModelAttrClass.HD] == "null")
                Attr[ModelAttrClass.HD] = "null";
            else if (Equi[ModelAttrClass.HD] == "")
                Attr[ModelAttrClass.HD] = "01_00_" + hairColor;
            else
                Attr[ModelAttrClass.HD] = Equi[ModelAttrClass.HD].Substring(0, 6) + hairColor;

            //額装備
            if (Equi[ModelAttrClass.KND] != "" && Equi[ModelAttrClass.KND].Substring(0, 3) == "24_"
                    && Equi[ModelAttrClass.KND].Length >= 6)
                Attr[ModelAttrClass.KND] = Equi[ModelAttrClass.KND].Substring(0, 6) + hairColor;
            else if (Equi[ModelAttrClass.KND] != "null")
                Attr[ModelAttrClass.KND] = "24_00_" + hairColor;

            //マスター装備
            if (Equi[ModelAttrClass.MST] != "" && Equi[ModelAttrClass.MST].Substring(0, 3) == "25_"
                    && Equi[ModelAttrClass.MST].Length >= 6)
                Attr[ModelAttrClass.MST] = Equi[ModelAttrClass.MST].Substring(0, 6) + hairColor;
            else if (Equi[ModelAttrClass.MST] != "null")
                Attr[ModelAttrClass.MST] = "25_00_" + hairColor;

            //顔装備
            if (Attr[ModelAttrClass.FE] == "")
            {
                // A face is built only when no equipment filled the FE slot. Faces up to 24 use
                // the tribe code. Example: MITHRA, face 7, expression 2 gives "02_201_07", and
                // expression 0 gives "02_01_07".
                int face = Ec.GetEqui2(装備箇所2.顔面);
                if (face <= 24)
                {
                    string add = "";
                    // Tribes other than the four listed leave add empty, which gives names such as
                    // "02__07".
                    switch (Ec.GetEqui2(装備箇所2.種族))
                    {
                        case TribeName.HUM:
                            add = "00";
                            break;
                        case TribeName.MITHRA:
                            add = "01";
                            break;
                        case TribeName.ELVAAN:
                            add = "02";
                            break;
                        case TribeName.GALKA:
                            add = "06";
                            break;
                    }
                    // For faces from 25 to 104, 100 is subtracted: face 103 gives "02_03_03", or
                    // "02_07_03" for GALKA. Faces above 104 use expression, the face as three
                    // digits and the eye colour. For example, expression 1, face 120 and eye 4
                    // give "02_1120_04".
                    int expression = Ec.GetEqui2(装備箇所2.表情);
                    if (expression == 0)
                        Attr[ModelAttrClass.FE] = "02_" + add + "_" + face.ToString("00");
                    else
                        Attr[ModelAttrClass.FE] = "02_" + expression.ToString("0") + add + "_" + face.ToString("00");

                }
                else
                if (face <= 104)
                {
                    if (Ec.GetEqui2(装備箇所2.種族) == TribeName.GALKA)
                        Attr[ModelAttrClass.FE] = "02_07_" + (face - 100).ToString("00");
                    else
                        Attr[ModelAttrClass.FE] = "02_03_" + (face - 100).ToString("00");
                }
                else
                    Attr[ModelAttrClass.FE] = "02_" + Ec.GetEqui2(装備箇所2.表情).ToString("0") + face.ToString("000") + "_"
                        + Ec.GetEqui2(装備箇所2.目の色).ToString("00");

            }

            //髪型設定
            string InitHair = Attr[ModelAttrClass.HM];

            // The hair colour number comes from the combo box selection. It replaces the last two
            // characters of the hair value: "03_05_12" with "30" becomes "03_05_30". An empty hair
            // slot becomes "03_00_" + hairNum, and "null" is left alone.
            string hairNum = HairColorData[(string)HairColorComboBox.SelectedItem].Num;

            if (Attr[ModelAttrClass.HM] != "null")
            {
                if (Attr[ModelAttrClass.HM] == "")
                {
                    Attr[ModelAttrClass.HM] = "03_00_" + hairNum;
                }
                else
                {
                    string temp = Attr[ModelAttrClass.HM].Substring(0, Attr[ModelAttrClass.HM].Length - 2) + hairNum;
                    Attr[ModelAttrClass.HM] = temp;
                }
            }

            //髪アクセ１
            string InitHairAcs = Attr[ModelAttrClass.H_ATCD1];
            // Hair accessories get the same last-two-characters replacement, so they share the
            // hair colour. Values shorter than two characters are left unchanged.
            if (InitHairAcs.Length >= 2)
                Attr[ModelAttrClass.H_ATCD1] = InitHairAcs.Substring(0, InitHairAcs.Length - 2) + hairNum;
            //髪アクセ２
            string InitHairAcs2 = Attr[ModelAttrClass.H_ATCD2];
            if (InitHairAcs2.Length >= 2)
                Attr[ModelAttrClass.H_ATCD2] = InitHairAcs2.Substring(0, InitHairAcs2.Length - 2) + hairNum;

            //変更ファイルが存在しない場合、初期装備に戻す
            if ((Attr[ModelAttrClass.HM] != "null" && !Es.SearchEcoCharaFile(Ec.GetEqui2(装備箇所2.性別), Attr[ModelAttrClass.HM] + ".txt")))
            {
                // When the recoloured hair file does not exist for the current sex, the hair and
                // both accessories go back to their values from before recolouring, all together.
                Attr[ModelAttrClass.HM] = InitHair;
                Attr[ModelAttrClass.H_ATCD1] = InitHairAcs;
                Attr[ModelAttrClass.H_ATCD2] = InitHairAcs2;
            }

            //スケルトン
            Attr[ModelAttrClass.SKELTON] = "00_00_00";

            //デフォは初期装備にしておく
            if (Attr[ModelAttrClass.HR] == "")
                Attr[ModelAttrClass.HR] = "00_00_00";

            // This default can apply after the revert above. An originally empty hair slot whose
            // recoloured file was missing returns to "" and ends up as "03_00_50".
            if (Attr[ModelAttrClass.HM] == "")
                Attr[ModelAttrClass.HM] = "03_00_50";

            if (Attr[ModelAttrClass.HD] == "")
                Attr[ModelAttrClass.HD] = "01_00_00";

            if (Attr[ModelAttrClass.KND] == "")
                Attr[ModelAttrClass.KND] = "24_00_00";

            if (Attr[ModelAttrClass.MST] == "")
                Attr[ModelAttrClass.MST] = "25_00_00";

            //転生則
            int Halonum = Ec.GetEqui2(装備箇所2.上位転生の輪);
            // A halo is added only for a positive selection and only when no equipment already
            // filled TNS_F. The selection value is used directly as the index into Halo.
            if (Halonum > 0 && Attr[ModelAttrClass.TNS_F] == "")
                Attr[ModelAttrClass.TNS_F] = Halo[Halonum];

            int Wingnum = Ec.GetEqui2(装備箇所2.上位転生の羽);
            // The wing name is Wing[n] followed by WingColor[c]. A colour of -1 is treated as 0,
            // so it still indexes the first entry.
            if (Wingnum > 0)
            {
                int WingColornum = Ec.GetEqui2(装備箇所2.上位転生の羽の色);
                if (WingColornum == -1)
                    WingColornum = 0;
                if (Attr[ModelAttrClass.W_SET] == "")
                    Attr[ModelAttrClass.W_SET] = Wing[Wingnum] + WingColor[WingColornum];
            }

            int Tailnum = Ec.GetEqui2(装備箇所2.上位転生の尻尾);
            if (Tailnum > 0 && Attr[ModelAttrClass.TL] == "")
                Attr[ModelAttrClass.TL] = Tail[Tailnum];

            //転生後は初期装備にする
            switch (Ec.GetEqui2(装備箇所2.種族))
            {
                // Tribe defaults come after the halo, wing and tail steps, so both equipment and
                // those selections take precedence. MITHRA fills TNS_F and W_SET, ELVAAN fills
                // W_SET and TL, and other tribes get nothing here.
                case TribeName.MITHRA:
                    {
                        if (Attr[ModelAttrClass.TNS_F] == "")
                            Attr[ModelAttrClass.TNS_F] = "05_16_00";
                        if (Attr[ModelAttrClass.W_SET] == "")
                            Attr[ModelAttrClass.W_SET] = "18_03_00";
                        break;
                    }
                case TribeName.ELVAAN:
                    {
                        if (Attr[ModelAttrClass.W_SET] == "")
                            Attr[ModelAttrClass.W_SET] = "18_04_00";
                        if (Attr[ModelAttrClass.TL] == "")
                            Attr[ModelAttrClass.TL] = "21_00_00";
                        break;
                    }
            }

            //種族性別を計算
            int tribensex = Ec.GetEqui2(装備箇所2.種族) * 2 + Ec.GetEqui2(装備箇所2.性別);

            // The two-digit prefix is tribe * 2 + sex. For example, tribe 2 and sex 1 give "05".
            string InitHead = tribensex.ToString("00");

            for (int i = 0; i < Attr.Length; i++)
            {
                // Each three-segment value except EAT is resolved to a file. For example, with
                // prefix "05", "03_01_02" searches "05_03_01_02.TXT". If found, the slot becomes
                // the found name without extension; if not, the slot is cleared. Values that are
                // "null" or have another segment count pass through unchanged.
                if (i != ModelAttrClass.EAT && Attr[i] != "" && Attr[i] != "null" && Attr[i].Split('_').Length == 3)
                {

                    String path2 = InitHead + "_" + Attr[i] + ".TXT";
                    path2 = Es.SearchEcoFile(path2);

                    if (path2 == null)
                    {
                        Attr[i] = "";
                    }
                    else
                    {
                        // Resolved slots now hold four segments that begin with the two-character
                        // prefix. SetAttrToMotion relies on that shape to swap in a different
                        // tribe prefix.
                        Attr[i] = Path.GetFileNameWithoutExtension(path2);
                    }
                }
            }

            //騎乗用パートナーを特別に読み込む
            if (Ec.GetEquiType(装備箇所.パートナー) == EquiTypeName.RIDE_PARTNER)
            {
                // A ride partner gets its own model built on Es. It is loaded from CharaData
                // attributes and scale, and SetPartnerMotion gives it motions. For any other
                // partner type, EmRidePartner is set to null, so a partner from an earlier
                // selection does not remain.
                EmRidePartner = new EcoModel(Es);
                RidePartnertAttr = this.CharaData.GetAttr(Ec.GetEqui(装備箇所.パートナー));
                EmRidePartner.OpenEcoModel(RidePartnertAttr, 1, "");
                EmRidePartner.Scale = this.CharaData.GetScale(Ec.GetEqui(装備箇所.パートナー));
                SetPartnerMotion(EmRidePartner, RidePartnertAttr);
            }
            else
                EmRidePartner = null;

            //パートナーを特別に読み込む
            if (Ec.GetEquiType(装備箇所.パートナー) == EquiTypeName.PARTNER)
            {
                // Same as the ride partner, but attributes missing from CharaData leave EmPartner
                // null instead of opening an empty model.
                EmPartner = new EcoModel(Es);
                PartnertAttr = this.CharaData.GetAttr(Ec.GetEqui(装備箇所.パートナー));
                if (PartnertAttr != null)
                {
                    EmPartner.OpenEcoModel(PartnertAttr, 1, "");
                    EmPartner.Scale = this.CharaData.GetScale(Ec.GetEqui(装備箇所.パートナー));
                    SetPartnerMotion(EmPartner, PartnertAttr);
                }
                else
                    EmPartner = null;
            }
            else
                EmPartner = null;

            //プレイヤー使用エフェクト
            if (Ec.GetEqui(装備箇所.エフェクト) != "")
            {
                // EAT takes slot 32 of the effect item's attributes. A null attribute array or a
                // missing key both give "". This step runs after the resolution loop, which skips
                // EAT anyway, so the value is used as is.
                try
                {
                    Attr[ModelAttrClass.EAT] = this.CharaData.GetAttr(Ec.GetEqui(装備箇所.エフェクト).ToString())?[32] ?? "";
                }
                catch (KeyNotFoundException)
                {
                    Attr[ModelAttrClass.EAT] = "";
                }
            }

            // The main model is opened last, after both partner models are set up.
            if (Em.OpenEcoModel(Attr, 1, "") == false)
            {
                OutputBox.Text += Em.errMessage;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the monster's attribute row into Attr and opens it. It then builds motions from
        /// chr_act_tbl[MonsterData.GetMotion(name)] using the same body and part scheme as
        /// SetAttrToMap. The return value is the monster's scaling, or 1 when the model fails to
        /// open.
        /// </summary>
        private float SetAttrToMonster()
        {
            string EquiName = Ec.GetEqui(0).ToString();

            if (Ec.GetEqui(0) != "")
            {
                string[] EquiAttr = this.MonsterData.GetAttr(EquiName);
                for (int i = 0; i < EquiAttr.Length; i++)
                {
                    Attr[i] = EquiAttr[i];
                    // Contains is used, not equality, so any value with "null" anywhere in it is
                    // cleared. The part loop below therefore only has to skip "".
                    if (Attr[i].Contains("null"))
                        Attr[i] = "";
                    if (i == ModelAttrClass.HD_PNT || i == ModelAttrClass.LHD_PNT)
                        if (Wepon == true)
                            Attr[i] = "";
                }
                Attr[ModelAttrClass.SKELTON] = "00_00_00";
            }

            if (Em.OpenEcoModel(Attr, 1, "") == false)
            {
                OutputBox.Text += Em.errMessage;
                return 1;
            }

            // With a monster selected, Motion comes from the table for each index. With none
            // selected, it is "", which produces names ending in "_.MRB" and then the 111
            // fallback.
            string Motion = "111";

            for (int i = 0; i < motion_num; i++)
            {

                motion_csv[i] = new List<Motion>();

                if (Ec.GetEqui(0) != "")
                {
                    string MonsMotion = this.MonsterData.GetMotion(EquiName);
                    try
                    {
                        Motion = chr_act_tbl[MonsMotion][i];
                    }
                    catch (KeyNotFoundException)
                    {
                        Motion = "";
                    }
                    // Same one-shot motionSp override of index 0 as in SetAttrToMap.
                    if (i == 0 && IsSetMotion == true)
                    {
                        IsSetMotion = false;
                        Motion = motionSp;
                    }
                }
                else
                    Motion = "";
                //モーションファイル特定＆ファイルが無いなら111に設定する
                string[] temp = Attr[2].Split('_');
                // The body motion uses the first two segments of slot 2, with the same 111
                // fallback as the map loader.
                if (temp.Length >= 2)
                {
                    String path1 = temp[0] + "_" + temp[1] + "_" + Motion + ".MRB";
                    Motion motion = new Motion();
                    motion.subName = "";
                    path1 = Es.SearchEcoFile(path1);
                    if (path1 != null)
                    {
                        motion.motion = path1;
                        motion_csv[i].Add(motion);
                    }
                    else
                    {
                        path1 = temp[0] + "_" + temp[1] + "_" + "111.MRB";
                        path1 = Es.SearchEcoFile(path1);
                        if (path1 != null)
                        {
                            motion.motion = path1;
                            motion_csv[i].Add(motion);
                        }
                    }
                }
                //combine
                for (int j = 5; j <= 32; j++)
                {
                    // Part slots 5..32 with at least three segments each add an "sNN" entry,
                    // looked up first with Motion and then with 111.
                    if (Attr[j] != "")
                    {

                        temp = Attr[j].Split('_');
                        if (temp.Length >= 3)
                        {
                            Motion motion = new Motion();
                            string path2 = temp[0] + "_" + temp[1] + "_" + temp[2] + "_" + Motion + ".MRB";
                            path2 = Es.SearchEcoFile(path2);
                            if (path2 != null)
                            {
                                motion.motion = path2;
                                motion.subName = "s" + (j - 5).ToString("00");
                                motion_csv[i].Add(motion);
                            }
                            else
                            {
                                path2 = temp[0] + "_" + temp[1] + "_" + temp[2] + "_111.MRB";
                                path2 = Es.SearchEcoFile(path2);
                                if (path2 != null)
                                {
                                    motion.motion = path2;
                                    motion.subName = "s" + (j - 5).ToString("00");
                                    motion_csv[i].Add(motion);
                                }
                            }
                        }
                    }
                }
            }
            // Scaling is requested even when no monster is selected, in which case EquiName is "".
            return this.MonsterData.GetScaling(EquiName);
        }

        /// <summary>
        /// Works like the monster loader, except that motion index 0 comes directly from
        /// FurnitureData.GetMotion. Indices from 1 upward come from chr_act_tbl under the key from
        /// GetMotionTbl.
        /// </summary>
        private float SetAttrToFurniture()
        {
            string EquiName = Ec.GetEqui(0);

            if (Ec.GetEqui(0) != "")
            {
                string[] EquiAttr = this.FurnitureData.GetAttr(EquiName);
                for (int i = 0; i < EquiAttr.Length; i++)
                {
                    Attr[i] = EquiAttr[i];
                    if (Attr[i].Contains("null"))
                        Attr[i] = "";
                    if (i == ModelAttrClass.HD_PNT || i == ModelAttrClass.LHD_PNT)
                        if (Wepon == true)
                            Attr[i] = "";
                }
                Attr[ModelAttrClass.SKELTON] = "00_00_00";
            }

            if (Em.OpenEcoModel(Attr, 1, "") == false)
            {
                OutputBox.Text += Em.errMessage;
                return 1;
            }

            String Motion = "";

            // This value is used only for index 0. The loop replaces it from index 1 on, unless
            // motionSp overrides index 0.
            if (Ec.GetEqui(0) != "")
            {
                Motion = this.FurnitureData.GetMotion(EquiName);
            }

            for (int i = 0; i < motion_num; i++)
            {
                motion_csv[i] = new List<Motion>();
                if (Ec.GetEqui(0) != "")
                {
                    string MonsMotion = this.FurnitureData.GetMotionTbl(EquiName);
                    try
                    {
                        // At i == 0 no table lookup runs, so the GetMotion value is kept. A failed
                        // lookup at a later index sets "" for that index only; the next index
                        // looks up again.
                        if (i != 0)
                            Motion = chr_act_tbl[MonsMotion][i];
                    }
                    catch (KeyNotFoundException)
                    {
                        Motion = "";
                    }
                    if (i == 0 && IsSetMotion == true)
                    {
                        IsSetMotion = false;
                        Motion = motionSp;
                    }
                }

                else
                    Motion = "";

                //モーションファイル特定＆ファイルが無いなら111に設定する
                string[] temp = Attr[2].Split('_');
                // Body and part motion lookups match the monster loader, including the 111
                // fallbacks.
                if (temp.Length >= 2)
                {
                    String path1 = temp[0] + "_" + temp[1] + "_" + Motion + ".MRB";

                    Motion motion = new Motion();
                    motion.subName = "";
                    path1 = Es.SearchEcoFile(path1);
                    if (path1 != null)
                    {
                        motion.motion = path1;
                        motion_csv[i].Add(motion);
                    }
                    else
                    {
                        path1 = temp[0] + "_" + temp[1] + "_" + "111.MRB";
                        path1 = Es.SearchEcoFile(path1);
                        if (path1 != null)
                        {
                            motion.motion = path1;
                            motion_csv[i].Add(motion);
                        }
                    }
                }
                //combine
                for (int j = 5; j <= 32; j++)
                {
                    // Values containing "null" were already cleared when copied, so this extra
                    // check makes no difference to the result.
                    if (Attr[j] != "" && Attr[j] != "null")
                    {

                        temp = Attr[j].Split('_');
                        if (temp.Length >= 3)
                        {
                            Motion motion = new Motion();
                            string path2 = temp[0] + "_" + temp[1] + "_" + temp[2] + "_" + Motion + ".MRB";
                            path2 = Es.SearchEcoFile(path2);
                            if (path2 != null)
                            {
                                motion.motion = path2;
                                motion.subName = "s" + (j - 5).ToString("00");
                                motion_csv[i].Add(motion);
                            }
                            else
                            {
                                path2 = temp[0] + "_" + temp[1] + "_" + temp[2] + "_111.MRB";
                                path2 = Es.SearchEcoFile(path2);
                                if (path2 != null)
                                {
                                    motion.motion = path2;
                                    motion.subName = "s" + (j - 5).ToString("00");
                                    motion_csv[i].Add(motion);
                                }
                            }
                        }
                    }
                }
            }

            // The furniture scaling is the value SetAttr passes to Ev.SetScale.
            return this.FurnitureData.GetScaling(EquiName);
        }

        /// <summary>
        /// Same structure as the furniture loader, but it reads NpcData: index 0 from GetMotion,
        /// later indices from chr_act_tbl[GetMotionTbl(name)].
        /// </summary>
        private float SetAttrToNpc()
        {
            string EquiName = Ec.GetEqui(0).ToString();

            if (Ec.GetEqui(0) != "")
            {
                string[] EquiAttr = this.NpcData.GetAttr(EquiName);
                for (int i = 0; i < EquiAttr.Length; i++)
                {
                    Attr[i] = EquiAttr[i];
                    if (Attr[i].Contains("null"))
                        Attr[i] = "";
                    if (i == ModelAttrClass.HD_PNT || i == ModelAttrClass.LHD_PNT)
                        if (Wepon == true)
                            Attr[i] = "";
                }
                Attr[ModelAttrClass.SKELTON] = "00_00_00";
            }

            if (Em.OpenEcoModel(Attr, 1, "") == false)
            {
                OutputBox.Text += Em.errMessage;
                return 1;
            }

            String Motion = "";

            if (Ec.GetEqui(0) != "")
            {
                // The starting value for index 0, which is kept unless motionSp is pending.
                Motion = this.NpcData.GetMotion(EquiName);
            }

            for (int i = 0; i < motion_num; i++)
            {

                motion_csv[i] = new List<Motion>();
                if (Ec.GetEqui(0) != "")
                {
                    string MonsMotion = this.NpcData.GetMotionTbl(EquiName);
                    try
                    {
                        // Indices from 1 upward are looked up in the table. A missing key gives ""
                        // for that index.
                        if (i != 0)
                            Motion = chr_act_tbl[MonsMotion][i];
                    }
                    catch (KeyNotFoundException)
                    {
                        Motion = "";
                    }
                    if (i == 0 && IsSetMotion == true)
                    {
                        IsSetMotion = false;
                        Motion = motionSp;
                    }
                }
                else
                    Motion = "";

                //モーションファイル特定＆ファイルが無いなら111に設定する
                string[] temp = Attr[2].Split('_');
                // Body motion from slot 2 first, then the part slots, following the same scheme
                // and fallbacks as the other loaders.
                if (temp.Length >= 2)
                {
                    String path1 = temp[0] + "_" + temp[1] + "_" + Motion + ".MRB";

                    Motion motion = new Motion();
                    motion.subName = "";
                    path1 = Es.SearchEcoFile(path1);
                    if (path1 != null)
                    {
                        motion.motion = path1;
                        motion_csv[i].Add(motion);
                    }
                    else
                    {
                        path1 = temp[0] + "_" + temp[1] + "_" + "111.MRB";
                        path1 = Es.SearchEcoFile(path1);
                        if (path1 != null)
                        {
                            motion.motion = path1;
                            motion_csv[i].Add(motion);
                        }
                    }
                }
                //combine
                for (int j = 5; j <= 32; j++)
                {
                    if (Attr[j] != "" && Attr[j] != "null")
                    {

                        temp = Attr[j].Split('_');
                        if (temp.Length >= 3)
                        {
                            Motion motion = new Motion();
                            string path2 = temp[0] + "_" + temp[1] + "_" + temp[2] + "_" + Motion + ".MRB";
                            path2 = Es.SearchEcoFile(path2);
                            if (path2 != null)
                            {
                                motion.motion = path2;
                                motion.subName = "s" + (j - 5).ToString("00");
                                motion_csv[i].Add(motion);
                            }
                            else
                            {
                                path2 = temp[0] + "_" + temp[1] + "_" + temp[2] + "_111.MRB";
                                path2 = Es.SearchEcoFile(path2);
                                if (path2 != null)
                                {
                                    motion.motion = path2;
                                    motion.subName = "s" + (j - 5).ToString("00");
                                    motion_csv[i].Add(motion);
                                }
                            }
                        }
                    }
                }
            }

            // When the model fails to open, the earlier return gives 1 instead of this value.
            return this.NpcData.GetScaling(EquiName);
        }

        /// <summary>
        /// A copy of the ViewData[7] row becomes Attr. Slot 39 carries a model name that is passed
        /// separately to OpenEcoModel and then cleared in the copy, so the stored row keeps it for
        /// the next load. No motions are built here.
        /// </summary>
        private void SetAttrToOther()
        {
            string EquiName = Ec.GetEqui(装備箇所.その他);
            // An unknown or empty name opens no model and leaves Attr as the all-empty array set
            // up by SetAttr.
            if (EquiName != "" && ViewData[ModelTypeName.OTHER].ContainsKey(EquiName))
            {
                Attr = (string[])ViewData[ModelTypeName.OTHER][EquiName].Clone();
                string Model = Attr[39];
                Attr[39] = "";
                if (Em.OpenEcoModel(Attr, 1, Model) == false)
                {
                    OutputBox.Text += Em.errMessage;
                    return;
                }
            }
        }

        /// <summary>
        /// Uses the partner-aware motion type, since GetMotionType defaults partner to true. It
        /// then builds motions for the main model from the final Attr, so it must run after
        /// SetAttrToPC.
        /// </summary>
        private void SetMotionToPC()
        {
            string type = GetMotionType();
            SetAttrToMotion(type, Em, Attr);
        }

        /// <summary>
        /// Rebuilds motion_csv from scratch for the given model and attributes. For each index, it
        /// takes the first '|'-separated name from chr_link_act_tbl[type][i], adds a body motion
        /// "&lt;prefix&gt;_00_&lt;motion&gt;.MRB", and then adds part motions for slots 5..32.
        /// Missing files fall back through sub_act_tbl and then "111". A type that is not in
        /// chr_link_act_tbl throws.
        /// </summary>
        private void SetAttrToMotion(string type, EcoModel model, string[] attr)
        {
            String Motion;

            // The model's MRB data is read once, before the loop. Only slot 32's materialName is
            // used, as a fallback.
            EcoModel.MrbData[] ModelAttr = model.GetMrb();
            motion_csv = new List<Motion>[motion_num];
            for (int i = 0; i < motion_num; i++)
            {
                motion_csv[i] = new List<Motion>();
                // Spaces are removed from the first entry, so "120 | 121" gives "120".
                string[] motionList = chr_link_act_tbl[type][i].Split('|');
                Motion = motionList[0].Replace(" ", "");

                if (i == 0 && IsSetMotion == true)
                {
                    IsSetMotion = false;
                    Motion = motionSp;
                }

                //モーション指定がある場合、その種族を読み込む
                int tribe;
                // Combo box index 0 means the character's own tribe. Index n selects tribe n - 1,
                // while sex is always the character's. This lets motions come from another tribe's
                // files.
                if (TribeMotionComboBox.SelectedIndex == 0)
                {
                    tribe = Ec.GetEqui2(装備箇所2.種族);
                }
                else
                {
                    tribe = TribeMotionComboBox.SelectedIndex - 1;
                }
                int sex = Ec.GetEqui2(装備箇所2.性別);

                string InitHead;

                InitHead = (tribe * 2 + sex).ToString("00");
                //モーションファイル特定＆ファイルが無いなら111に設定する
                Motion motion = new Motion();
                // Example: prefix "05" and motion "120" look up "05_00_120.MRB".
                String path1 = InitHead + "_00_" + Motion + ".MRB";

                path1 = Es.SearchEcoFile(path1);

                if (path1 != null)
                {
                    motion.motion = path1;
                    motion.subName = "";
                    motion_csv[i].Add(motion);
                }
                else
                {
                    string subAct;
                    // When the motion has no sub_act_tbl entry, or the entry is empty, "111" is
                    // used. So "05_00_120.MRB" falls back to "05_00_<sub>.MRB" or "05_00_111.MRB".
                    if (!sub_act_tbl.TryGetValue(Motion, out subAct))
                    {
                        subAct = "111";
                    }
                    if (subAct == "")
                    {
                        subAct = "111";
                    }
                    path1 = InitHead + "_00_" + subAct + ".MRB";
                    path1 = Es.SearchEcoFile(path1);

                    if (path1 == null)
                    {
                        motion.motion = InitHead + "_00_111.MRB";
                    }
                    else
                    {
                        motion.motion = path1;
                    }
                    motion.subName = "";
                    // When both body lookups fail, no body entry is added for this index; only the
                    // part entries follow.
                    if (path1 != null)
                        motion_csv[i].Add(motion);
                }
                for (int j = 5; j <= 32; j++)
                {
                    if (attr[j] != "")
                    {
                        String path2;
                        Motion motion2 = new Motion();
                        string[] attrPath = attr[j].Split('_');
                        // Slot 32 is used whole as a file name, so "abc" looks up "abc.MRB". It
                        // needs no segment count.
                        if (j == 32)
                        {
                            path2 = attr[j] + ".MRB";
                            path2 = Es.SearchEcoFile(path2);
                        }
                        else
                        {
                            if (attrPath.Length < 3)
                                continue;
                            // A two-character first segment matches the "<prefix>_a_b_c" names
                            // produced in SetAttrToPC. The stored prefix is replaced by the
                            // current one. For example, "05_03_01_02" with prefix "01" and motion
                            // "120" gives "01_03_01_120.MRB", then the sub_act_tbl name.
                            if (attrPath[0].Length == 2)
                            {
                                path2 = InitHead + "_" + attrPath[1] + "_" + attrPath[2] + "_" + Motion + ".MRB";
                                path2 = Es.SearchEcoFile(path2);

                                if (path2 == null)
                                {
                                    string subAct;
                                    if (!sub_act_tbl.TryGetValue(Motion, out subAct))
                                    {
                                        subAct = "111";
                                    }
                                    if (subAct == "")
                                    {
                                        subAct = "111";
                                    }
                                    path2 = InitHead + "_" + attrPath[1] + "_" + attrPath[2] + "_" + subAct + ".MRB";
                                    path2 = Es.SearchEcoFile(path2);
                                }
                            }
                            else
                            {
                                // Other values keep their own first three segments. They try the
                                // motion, then the sub_act_tbl name, and finally the two-segment
                                // form "<a>_<b>_<motion>.MRB".
                                path2 = attrPath[0] + "_" + attrPath[1] + "_" + attrPath[2] + "_" + Motion + ".MRB";
                                path2 = Es.SearchEcoFile(path2);

                                if (path2 == null)
                                {
                                    string subAct;
                                    if (!sub_act_tbl.TryGetValue(Motion, out subAct))
                                    {
                                        subAct = "111";
                                    }
                                    if (subAct == "")
                                    {
                                        subAct = "111";
                                    }
                                    path2 = attrPath[0] + "_" + attrPath[1] + "_" + attrPath[2] + "_" + subAct + ".MRB";
                                    path2 = Es.SearchEcoFile(path2);
                                    if (path2 == null)
                                    {
                                        path2 = attrPath[0] + "_" + attrPath[1] + "_" + Motion + ".MRB";
                                        path2 = Es.SearchEcoFile(path2);
                                    }
                                }
                            }

                        }

                        if (path2 != null)
                        {
                            motion2.motion = path2;
                            motion2.subName = "s" + (j - 5).ToString("00");
                            motion_csv[i].Add(motion2);
                        }
                        else
                        {
                            // Last fallbacks. Slot 32 uses the first material name of the loaded
                            // MRB data, or none if it has no materials. The other slots try
                            // "<prefix>_<a>_<b>_111.MRB", which also rebuilds non-prefixed values
                            // with the current prefix.
                            if (j == 32)
                            {
                                if (ModelAttr[j].materialName.Length == 0)
                                {
                                    path2 = null;
                                }
                                else {
                                    // Example: a first material name "xyz" gives "xyz.MRB".
                                    path2 = ModelAttr[j].materialName[0] + ".MRB";
                                    path2 = Es.SearchEcoFile(path2);
                                }
                            }
                            else
                            {
                                path2 = InitHead + "_" + attrPath[1] + "_" + attrPath[2] + "_" + "111.MRB";
                                path2 = Es.SearchEcoFile(path2);
                            }
                            if (path2 != null)
                            {
                                motion2.motion = path2;
                                motion2.subName = "s" + (j - 5).ToString("00");
                                motion_csv[i].Add(motion2);
                            }
                            else
                            {
                                // Reached only when every lookup failed. The part still gets a
                                // motion entry holding a name that was never found, so each slot
                                // with a value keeps its place in the list. For slot 32 with a
                                // value of fewer than three segments, attrPath[2] does not exist,
                                // so the one-segment form is used.
                                if (attrPath.Length > 2)
                                {
                                    motion2.motion = InitHead + "_" + attrPath[1] + "_" + attrPath[2] + "_" + "111" + ".MRB";
                                }
                                else
                                {
                                    motion2.motion = InitHead + "_" + attrPath[0] + "_" + "111" + ".MRB";
                                }
                                motion2.subName = "s" + (j - 5).ToString("00");
                                motion_csv[i].Add(motion2);
                            }
                        }
                    }
                }
            }
        }
    }
}
