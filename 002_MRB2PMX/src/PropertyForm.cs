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
        private static readonly string[] SlotName = { "頭", "顔", "胸", "右手", "背中", "左手", "上半身", "下半身", "靴", "靴下", "パートナー", "エフェクト", "髪型" };

        public PropertyForm(EcoModel em, EcoChara ec, int motionIndex)
        {
            InitializeComponent();

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("[装備]");
            for (int i = 0; i < SlotName.Length; i++)
            {
                sb.AppendLine(SlotName[i] + " : " + ec.GetEquiName((装備箇所)i));
            }

            EcoModel.MrbData[] mrb = em.GetMrb();
            if (mrb != null)
            {
                foreach (EcoModel.MrbData m in mrb.Where(m => m != null && m.AttrName != null))
                {
                    sb.AppendLine();
                    sb.AppendLine("[" + m.AttrName + "] " + m.MrbName);
                    for (int j = 0; j < m.modelNum; j++)
                    {
                        sb.AppendLine("材質 " + m.Model[j].ObjName + " / テクスチャ " + m.Model[j].texName + " / CT " + m.Model[j].ctName);
                    }
                    if (m.boneNum > 0)
                    {
                        sb.AppendLine("ボーン " + string.Join(", ", m.bone.Select(b => b.mrbBoneName)));
                    }
                }
            }

            MrbMotion[][] motion = em.GetMotion();
            if (motion != null && motionIndex >= 0 && motionIndex < motion.Length && motion[motionIndex] != null)
            {
                sb.AppendLine();
                sb.AppendLine("[モーション]");
                foreach (MrbMotion m in motion[motionIndex].Where(m => m.motionName != null))
                {
                    sb.AppendLine(m.motionName);
                }
            }
            textBox1.Text = sb.ToString();
        }
    }
}
