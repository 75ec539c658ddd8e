using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using WC6Editor.Properties;

namespace WC6Editor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// One shared instance, because Random objects created close together on .NET Framework can
        /// get the same time-based seed and repeat values.
        /// </summary>
        private static Random rand = new Random();

        /// <summary>
        /// The card shown in the form, between the file and the controls.
        /// </summary>
        private Wondercard card;

        /// <summary>
        /// Each species' form names, comma-separated, by species number.
        /// </summary>
        private string[] forms;

        private void Form1_Load(object sender, EventArgs e)
        {
            forms = Resources.text_Forms_en.Split('\n');
            string[] items = Resources.text_Items_en.Split('\n');
            SetList(CB_Species, Entries(Resources.text_Species_en, 0));
            foreach (ComboBox cb in Moves.Concat(RelearnMoves))
                SetList(cb, Entries(Resources.text_Moves_en, 0));
            SetList(CB_HeldItem, Entries(Resources.text_Items_en, 0));
            SetList(CB_Item_Item, Entries(Resources.text_Items_en, 0));
            // Balls 1-16 are items 1-16, balls 17-24 items 492-499, ball 25 item 576.
            SetList(CB_Ball, Enumerable.Range(1, 25).Select(ball =>
                new KeyValuePair<string, int>(items[ball <= 16 ? ball : ball <= 24 ? ball + 475 : 576], ball)));
            SetList(CB_Nature, Entries(Resources.text_Natures_en, 0)
                .Concat(new[] { new KeyValuePair<string, int>("Random", 0xFF) }));
            SetList(CB_MetLocation, Entries(Resources.text_xy_00000_en, 0)
                .Concat(Entries(Resources.text_xy_30000_en, 30000))
                .Concat(Entries(Resources.text_xy_40000_en, 40000))
                .Concat(Entries(Resources.text_xy_60000_en, 60000)));

            CB_Ability.Items.Clear();
            CB_Ability.Items.AddRange(new object[] { "First", "Second", "Hidden", "First/Second", "Any" });
            CB_Gender.Items.AddRange(new object[] { "Male", "Female", "Genderless", "Random" });
            CB_TrainerGender.Items.AddRange(new object[] { "Male", "Female" });
            CB_PID.Items.AddRange(new object[] { "Fixed", "Random", "Shiny", "Not Shiny" });
            CB_EC.Items.AddRange(new object[] { "Random", "Fixed" });
            foreach (ComboBox cb in IVTypes)
                cb.Items.AddRange(new object[] { "Fixed", "Random", "31" });
            CB_WCType.Items.AddRange(new object[] { "Pokémon", "Item" });
            object[] bytes = Enumerable.Range(0, 256).Select(i => (object)i.ToString()).ToArray();
            CB_Status.Items.AddRange(bytes);
            CB_Location.Items.AddRange(bytes);

            B_Reset_Click(sender, e);
        }

        private void B_Reset_Click(object sender, EventArgs e)
        {
            ShowCard(new Wondercard
            {
                Title = "", DateReceived = "", Nickname = "", OTName = "",
                magicFF = 0xFF, Pokeball = 1, Nature = 0xFF, isShiny = 1,
                ContestStats = new byte[6], IVs = new byte[6], IVUnsets = new[] { 1, 1, 1, 1, 1, 1 },
            });
            TB_Loaded.Text = "(Default)";
        }

        /// <summary>
        /// Shows every value of a card in its control.
        /// </summary>
        private void ShowCard(Wondercard c)
        {
            card = c;
            TB_CARDID.Value = Math.Min(c.CardID, TB_CARDID.Maximum);
            TB_CARDNAME.Text = c.Title;
            CAL_MetDate.Value = DateTime.TryParseExact(c.DateReceived, "yyyyMMdd", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out DateTime date) && date >= CAL_MetDate.MinDate && date <= CAL_MetDate.MaxDate
                ? date : CAL_MetDate.MinDate;
            SetIndex(CB_Location, c.CardLocation);
            SetIndex(CB_WCType, c.isItem ? 1 : 0);
            SetIndex(CB_Status, c.Status);
            magic66.Text = c.magicFF.ToString("X2");
            CB_Item_Item.SelectedValue = (int)c.Item;
            TB_Quantity.Text = c.Quantity.ToString();

            CB_Species.SelectedValue = (int)c.Species;
            SetIndex(CB_Form, c.Forme);
            TB_Nickname.Text = c.Nickname;
            TB_Level.Text = c.Level.ToString();
            CB_Nature.SelectedValue = (int)c.Nature;
            SetIndex(CB_Ability, c.Ability);
            SetIndex(CB_Gender, c.Gender);
            CB_HeldItem.SelectedValue = (int)c.HeldItem;
            CB_Ball.SelectedValue = (int)c.Pokeball;
            CB_MetLocation.SelectedValue = (int)c.MetLoc;
            CB_EggStatus.Checked = c.isEgg;
            for (int i = 0; i < 6; i++)
            {
                ContestBoxes[i].Text = c.ContestStats[i].ToString();
                IVBoxes[i].Text = c.IVs[i].ToString();
                SetIndex(IVTypes[i], c.IVUnsets[i]);
            }
            ushort[] moves = { c.move1, c.move2, c.move3, c.move4, c.EggMove1, c.EggMove2, c.EggMove3, c.EggMove4 };
            ComboBox[] moveBoxes = Moves.Concat(RelearnMoves).ToArray();
            for (int i = 0; i < 8; i++)
                moveBoxes[i].SelectedValue = (int)moves[i];
            CheckBox[] ribbons = Ribbons;
            for (int i = 0; i < ribbons.Length; i++)
                ribbons[i].Checked = (c.X74 >> RibbonBits[i] & 1) != 0;

            TB_TID.Text = c.TID.ToString();
            TB_SID.Text = c.SID.ToString();
            TB_OT.Text = c.OTName;
            SetIndex(CB_TrainerGender, c.OTGender);
            TB_PID.Text = c.isShiny == 0 ? c.PID.ToString("X8") : "";
            SetIndex(CB_PID, c.isShiny);
            TB_EC.Text = c.EC == 1 ? c.EncryptionConstant.ToString("X8") : "";
            SetIndex(CB_EC, (int)c.EC);
        }

        /// <summary>
        /// A name list's entries: line N of the resource names the value offset + N. An empty line is an
        /// unused number and is left out, but for the value 0, which stands for none.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, int>> Entries(string resource, int offset)
        {
            string[] lines = resource.Split('\n');
            for (int i = 0; i < lines.Length; i++)
                if (lines[i].Length > 0 || offset + i == 0)
                    yield return new KeyValuePair<string, int>(lines[i], offset + i);
        }

        /// <summary>
        /// Fills a name list whose entries keep their values; each list gets its own copy, since lists
        /// that share one data source share one selection.
        /// </summary>
        private static void SetList(ComboBox cb, IEnumerable<KeyValuePair<string, int>> entries)
        {
            cb.DisplayMember = "Key";
            cb.ValueMember = "Value";
            cb.DataSource = entries.ToList();
        }

        /// <summary>
        /// Selects the entry whose index is the value, or none where the list has no such entry.
        /// </summary>
        private static void SetIndex(ComboBox cb, int value)
        {
            cb.SelectedIndex = value < cb.Items.Count ? value : -1;
        }

        private ComboBox[] Moves => new[] { CB_Move1, CB_Move2, CB_Move3, CB_Move4 };
        private ComboBox[] RelearnMoves => new[] { CB_RelearnMove1, CB_RelearnMove2, CB_RelearnMove3, CB_RelearnMove4 };
        private MaskedTextBox[] ContestBoxes => new[] { TB_Cool, TB_Beauty, TB_Cute, TB_Smart, TB_Tough, TB_Sheen };

        /// <summary>
        /// The IV controls in the card's order: HP, Atk, Def, Spe, SpA, SpD.
        /// </summary>
        private MaskedTextBox[] IVBoxes => new[] { TB_HPIV, TB_ATKIV, TB_DEFIV, TB_SPEIV, TB_SPAIV, TB_SPDIV };
        private ComboBox[] IVTypes => new[] { CB_HPIV, CB_ATKIV, CB_DEFIV, CB_SPEIV, CB_SPAIV, CB_SPDIV };

        /// <summary>
        /// The ribbon checkboxes r1-r15, and the bit of 0x74-0x75 that each stands for.
        /// </summary>
        private CheckBox[] Ribbons => new[] { r1, r2, r3, r4, r5, r6, r7, r8, r9, r10, r11, r12, r13, r14, r15 };
        private static readonly int[] RibbonBits = { 11, 12, 13, 0, 1, 2, 3, 6, 14, 7, 8, 9, 10, 4, 5 };

        private void mainmenuOpen(object sender, EventArgs e) { }
        private void mainmenuSave(object sender, EventArgs e) { }
        private void mainmenuExit(object sender, EventArgs e) { }
        private void CB_WCType_SelectedIndexChanged(object sender, EventArgs e) { }
        /// <summary>
        /// Keeps the species chosen and lists its forms; the form list is open only where there is a choice.
        /// </summary>
        private void updateSpecies(object sender, EventArgs e)
        {
            if (!(CB_Species.SelectedValue is int species))
                return;
            card.Species = (ushort)species;
            CB_Form.Items.Clear();
            CB_Form.Items.AddRange(forms[species].Split(','));
            CB_Form.Enabled = CB_Form.Items.Count > 1;
            CB_Form.SelectedIndex = 0;
        }

        private void updateForm(object sender, EventArgs e)
        {
            if (CB_Form.SelectedIndex >= 0)
                card.Forme = (byte)CB_Form.SelectedIndex;
        }

        private void updateNickname(object sender, EventArgs e) { }
        private void CB_OTGender_SelectedIndexChanged(object sender, EventArgs e) { }
        private void validateLevel(object sender, EventArgs e) { }
        private void updateContest(object sender, EventArgs e) { }
        private void CB_HPIV_SelectedIndexChanged(object sender, EventArgs e) { }
        private void CB_ATKIV_SelectedIndexChanged(object sender, EventArgs e) { }
        private void CB_DEFIV_SelectedIndexChanged(object sender, EventArgs e) { }
        private void CB_SPAIV_SelectedIndexChanged(object sender, EventArgs e) { }
        private void CB_SPDIV_SelectedIndexChanged(object sender, EventArgs e) { }
        private void CB_SPEIV_SelectedIndexChanged(object sender, EventArgs e) { }
        private void UpdateIVs(object sender, EventArgs e) { }
        private void updateTIDSID(object sender, EventArgs e) { }
        private void CB_PID_SelectedIndexChanged(object sender, EventArgs e) { }
        private void CB_EC_SelectedIndexChanged(object sender, EventArgs e) { }
        private void TB_PID_TextChanged(object sender, EventArgs e) { }
        private void TB_EC_TextChanged(object sender, EventArgs e) { }
        private void CB_EggStatus_CheckedChanged(object sender, EventArgs e) { }
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e) { }
        private void magic66_TextChanged(object sender, EventArgs e) { }
        private void label12_Click(object sender, EventArgs e) { }
        private void validateComboBox(object sender, CancelEventArgs e) { }
        private void validateComboBox2(object sender, EventArgs e) { }
        private void removedropCB(object sender, KeyEventArgs e) { }
        private void label2_Click(object sender, EventArgs e) { }
        private void label9_Click(object sender, EventArgs e) { }
        private void StatsBox_Enter(object sender, EventArgs e) { }
    }

    /// <summary>
    /// Copying this struct copies only the references in ContestStats, IVs and IVUnsets, so copies
    /// share and edit the same arrays. A default instance leaves those arrays and all strings null.
    /// </summary>
    public struct Wondercard
    {
        public ushort CardID;
        public string Title;
        public string DateReceived;
        public ushort CardLocation;
        public bool isItem;
        public byte Status;
        public byte magicFF;
        public uint magicD4;
        public ushort TID;
        public ushort Item;
        public ushort SID;
        public ushort Quantity;
        public byte Pokeball;
        public ushort HeldItem;
        public ushort X74;
        public uint EncryptionConstant;
        public ushort move1;
        public ushort move2;
        public ushort move3;
        public ushort move4;
        public ushort Species;
        public byte Forme;
        public byte Nature;
        public byte Gender;
        public byte Origin;
        public byte Ability;
        public ushort EggLoc;
        public ushort MetLoc;
        public byte UnusedLevel;
        public byte[] ContestStats;
        public byte[] IVs;
        public int[] IVUnsets;
        public byte Flawless;
        public string OTName;
        public byte OTGender;
        public byte Level;
        public bool isEgg;
        public ushort EggMove1;
        public ushort EggMove2;
        public ushort EggMove3;
        public ushort EggMove4;
        public byte isShiny;
        public string Nickname;
        public uint PID;
        public uint EC;
    }
}
