/*
 * Builds the whole text once, in the constructor, and puts it into the read-only, unwrapped text
 * box, so the window does not change if the model changes later. Sections are separated by blank
 * lines. Lines end in "\r\n" because a multiline TextBox breaks lines only on that pair. The
 * equipment section is always written; the attr and motion sections appear only when the model has
 * that data.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace MRB2PMX
{
    /// <summary>
    /// The model information window of the 情報 menu: the equipment, then each loaded attr with
    /// its MRB, materials, textures, CT files and bones, and the motion files of the chosen motion.
    /// </summary>
    public partial class PropertyForm : Form
    {
        /// <summary>
        /// The loop below casts each index to 装備箇所, so each name must sit at the position of the
        /// slot it labels.
        /// </summary>
        private static readonly string[] SlotName = { "頭", "顔", "胸", "右手", "背中", "左手", "上半身", "下半身", "靴", "靴下", "パートナー", "エフェクト", "髪型" };

        public PropertyForm(EcoModel em, EcoChara ec, int motionIndex)
        {
            InitializeComponent();

            StringBuilder sb = new StringBuilder();
            sb.Append("[装備]" + "\r\n");
            for (int i = 0; i < SlotName.Length; i++)
            {
                sb.Append(SlotName[i] + " : " + ec.GetEquiName((装備箇所)i) + "\r\n");
            }

            EcoModel.MrbData[] mrb = em.GetMrb();
            if (mrb != null)
            {
                // Skips unused array entries and entries whose attr name was never set.
                foreach (EcoModel.MrbData m in mrb.Where(m => m != null && m.AttrName != null))
                {
                    sb.Append("\r\n");
                    sb.Append("[" + m.AttrName + "] " + m.MrbName + "\r\n");
                    // Only the first modelNum entries of Model are read. boneNum decides whether
                    // the bone line is written, but the join lists every entry of bone.
                    for (int j = 0; j < m.modelNum; j++)
                    {
                        sb.Append("材質 " + m.Model[j].ObjName + " / テクスチャ " + m.Model[j].texName + " / CT " + m.Model[j].ctName + "\r\n");
                    }
                    if (m.boneNum > 0)
                    {
                        sb.Append("ボーン " + string.Join(", ", m.bone.Select(b => b.mrbBoneName)) + "\r\n");
                    }
                }
            }

            MrbMotion[][] motion = em.GetMotion();
            // A negative or out-of-range index, or a motion set that was never loaded, leaves out
            // the whole motion section. For example, -1 means no motion is chosen.
            if (motion != null && motionIndex >= 0 && motionIndex < motion.Length && motion[motionIndex] != null)
            {
                sb.Append("\r\n");
                sb.Append("[モーション]" + "\r\n");
                // Entries without a name are skipped.
                foreach (MrbMotion m in motion[motionIndex].Where(m => m.motionName != null))
                {
                    sb.Append(m.motionName + "\r\n");
                }
            }
            textBox1.Text = sb.ToString();
        }
    }
}
