/*
 * Each test changes controls on the default card, saves it with Saved, and reads particular
 * offsets. The tests cover how the card type enables the group boxes, how the species fills the
 * form list, how the IV and PID types control their text boxes, how numbers over their limits are
 * clamped, how hex text is filtered, how ribbon bits are shown, and how typed met-location names
 * are matched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WC6Editor.Tests
{
    public class FieldTests : FormTest
    {
        [Fact]
        public void CardTypeOpensItsOwnBoxesAndIsSaved()
        {
            // The species is set before the switch to an item card. The item card saves 0 at 0x82,
            // but switching back saves 25 again, so the choice stays in the control.
            Get<ComboBox>("CB_Species").SelectedValue = 25;
            Get<ComboBox>("CB_WCType").SelectedIndex = 1;
            Assert.Equal(new[] { false, false, false, false, true },
                new[] { "StatsBox", "OTBox", "MoveBox", "RelearnBox", "ItemBox" }.Select(n => Get<Control>(n).Enabled));
            byte[] item = Saved();
            // An item card saves type 1 at 0x51 and 0xFF at 0x76, as the Card helper's item layout
            // has it.
            Assert.Equal(new byte[] { 1, 0xFF, 0 }, new[] { item[0x51], item[0x76], item[0x82] });

            Get<ComboBox>("CB_WCType").SelectedIndex = 0;
            Assert.True(Get<GroupBox>("StatsBox").Enabled);
            Assert.False(Get<GroupBox>("ItemBox").Enabled);
            byte[] pokemon = Saved();
            Assert.Equal(new byte[] { 0, 25 }, new[] { pokemon[0x51], pokemon[0x82] });
        }

        [Fact]
        public void SpeciesListsItsFormsAndNamesTheNickname()
        {
            ComboBox species = Get<ComboBox>("CB_Species"), forms = Get<ComboBox>("CB_Form");
            // Pikachu (25) has seven form entries, so the form list is enabled; the chosen index
            // is saved at 0x84.
            species.SelectedValue = 25;
            Assert.True(forms.Enabled);
            Assert.Equal(7, forms.Items.Count);
            forms.SelectedIndex = 3;
            byte[] saved = Saved();
            Assert.Equal(new byte[] { 25, 3 }, new[] { saved[0x82], saved[0x84] });

            // Bulbasaur has a single entry, so the list is disabled and 0x84 goes back to 0.
            species.SelectedValue = 1;
            Assert.False(forms.Enabled);
            Assert.Single(forms.Items);
            Assert.Equal(0, Saved()[0x84]);

            // Clicking the species label copies the species name into the nickname box.
            Raise("Label_Species", "OnClick", EventArgs.Empty);
            Assert.Equal("Bulbasaur", Get<TextBox>("TB_Nickname").Text);
        }

        [Fact]
        public void PokemonAndTrainerGendersAreKeptApart()
        {
            Get<ComboBox>("CB_Gender").SelectedIndex = 3;
            Get<ComboBox>("CB_TrainerGender").SelectedIndex = 1;
            byte[] saved = Saved();
            // The Pokémon's gender goes to 0xA1 and the trainer's to 0xB5, so setting one must not
            // change the other.
            Assert.Equal(new byte[] { 3, 1 }, new[] { saved[0xA1], saved[0xB5] });
        }

        [Fact]
        public void NumbersOverTheirLimitsBecomeTheLimit()
        {
            // Speed IV type 0 is "Fixed", which enables TB_SPEIV; otherwise the typed 45 would not
            // reach a box that can be edited.
            Get<ComboBox>("CB_SPEIV").SelectedIndex = 0;
            // Each tuple holds a box, the text typed into it, and the text expected after
            // clamping: for example, 70000 becomes 65535.
            var typed = new[] { ("TB_Level", "150", "100"), ("TB_Cute", "300", "255"), ("TB_SPEIV", "45", "31"),
                ("TB_TID", "70000", "65535"), ("TB_SID", "99999", "65535") };
            foreach (var (box, text, _) in typed)
                Get<MaskedTextBox>(box).Text = text;
            // DoEvents lets the form's handlers clamp the boxes before their text is read.
            Application.DoEvents();
            Assert.Equal(typed.Select(t => t.Item3), typed.Select(t => Get<MaskedTextBox>(t.Item1).Text));

            byte[] saved = Saved();
            // 65535 is saved little-endian as FF FF for the TID at 0x68 and the SID at 0x6A. Cute
            // is at 0xAB, and the Speed IV at 0xB2 is 0xAF plus 3, in the order HP, Atk, Def, Spe.
            Assert.Equal(new byte[] { 100, 255, 31, 0xFF, 0xFF, 0xFF, 0xFF },
                new[] { saved[0xD0], saved[0xAB], saved[0xB2], saved[0x68], saved[0x69], saved[0x6A], saved[0x6B] });

            // A level of 0 is saved as 0, so only the upper limit is enforced.
            Get<MaskedTextBox>("TB_Level").Text = "0";
            Assert.Equal(0, Saved()[0xD0]);
        }

        [Fact]
        public void IVTypesAreSavedAndOnlyFixedIVsCanBeTyped()
        {
            // Type index 2 saves 0xFE and disables its box. SpA and the other IVs keep the default
            // 0xFF.
            Get<ComboBox>("CB_HPIV").SelectedIndex = 2;
            Get<ComboBox>("CB_SPEIV").SelectedIndex = 0;
            Get<MaskedTextBox>("TB_SPEIV").Text = "12";

            Assert.False(Get<MaskedTextBox>("TB_HPIV").Enabled);
            Assert.True(Get<MaskedTextBox>("TB_SPEIV").Enabled);
            Assert.False(Get<MaskedTextBox>("TB_SPAIV").Enabled);
            Assert.Equal(new byte[] { 0xFE, 0xFF, 0xFF, 12, 0xFF, 0xFF }, Saved().Skip(0xAF).Take(6));
        }

        [Fact]
        public void FixedPidAndEcTakeHexDigitsOrARandomValue()
        {
            TextBox pid = Get<TextBox>("TB_PID"), ec = Get<TextBox>("TB_EC");
            Assert.True(pid.ReadOnly);
            Get<ComboBox>("CB_PID").SelectedIndex = 0;
            Assert.False(pid.ReadOnly);
            // Choosing Fixed makes the box editable and fills it with eight uppercase hex digits.
            Assert.Matches("^[0-9A-F]{8}$", pid.Text);
            pid.Text = "12xz34!ab";
            // Characters that are not hex digits are dropped as they are typed, and lowercase hex
            // letters keep their case.
            Assert.Equal("1234ab", pid.Text);

            Get<ComboBox>("CB_EC").SelectedIndex = 1;
            ec.Text = "";
            byte[] saved = Saved();
            Assert.Equal(0x1234ABu, BitConverter.ToUInt32(saved, 0xD4));
            // The emptied EC box is filled by the form, and the saved EC at 0x70 must equal what
            // the box now shows.
            Assert.Equal(Convert.ToUInt32(ec.Text, 16), BitConverter.ToUInt32(saved, 0x70));

            Get<ComboBox>("CB_PID").SelectedIndex = 2;
            Get<ComboBox>("CB_EC").SelectedIndex = 0;
            Assert.True(pid.ReadOnly);
            saved = Saved();
            // PID type 2 is saved at 0xA3, and with these types both the PID at 0xD4 and the EC at
            // 0x70 are saved as zero.
            Assert.Equal(2, saved[0xA3]);
            Assert.Equal(0u, BitConverter.ToUInt32(saved, 0xD4));
            Assert.Equal(0u, BitConverter.ToUInt32(saved, 0x70));
        }

        [Fact]
        public void EggCardTextAndMagicAreKept()
        {
            Get<CheckBox>("CB_EggStatus").Checked = true;
            Get<ComboBox>("CB_Location").SelectedIndex = 42;
            Get<TextBox>("magic66").Text = "7F";
            byte[] saved = Saved();
            // The egg flag goes to 0xD1 and the location index to 0x50. The magic box is read as
            // hex, so "7F" saves 0x7F at 0x66.
            Assert.Equal(new byte[] { 1, 42, 0x7F }, new[] { saved[0xD1], saved[0x50], saved[0x66] });
        }

        [Fact]
        public void RibbonsSetTheirBitsAndTheLabelShowsTheBytes()
        {
            Get<CheckBox>("r8").Checked = true;  // Event, 0x74 bit 6
            Get<CheckBox>("r11").Checked = true; // Special, 0x75 bit 0
            // Clicking label12 shows TB_X74, which gives 0x74 then 0x75 as hex in file order: 0x40
            // and 0x01 give "4001". A second click hides it again.
            Raise("label12", "OnClick", EventArgs.Empty);
            Assert.True(Get<TextBox>("TB_X74").Visible);
            Assert.True(Get<Label>("label14").Visible);
            Assert.Equal("4001", Get<TextBox>("TB_X74").Text);
            Assert.Equal(new byte[] { 0x40, 0x01 }, Saved().Skip(0x74).Take(2));

            Raise("label12", "OnClick", EventArgs.Empty);
            Assert.False(Get<TextBox>("TB_X74").Visible);
        }

        [Fact]
        public void TypedNamesAreMarkedUntilTheyNameAnEntry()
        {
            ComboBox met = Get<ComboBox>("CB_MetLocation");
            met.Text = "Nowhere";
            Raise("CB_MetLocation", "OnValidating", new CancelEventArgs());
            Assert.NotEqual(SystemColors.Window, met.BackColor);

            // Names are matched without regard to case; a match selects the entry and restores the
            // normal background.
            met.Text = "lumiose city";
            Raise("CB_MetLocation", "OnValidating", new CancelEventArgs());
            Assert.Equal(SystemColors.Window, met.BackColor);
            Assert.Equal(22, met.SelectedValue);

            // After leaving the box, the selection stays on 298 and is not moved to another entry
            // with the same name. It is saved little-endian at 0xA6.
            met.SelectedValue = 298; // the second of two places named Victory Road
            Raise("CB_MetLocation", "OnLeave", EventArgs.Empty);
            Assert.Equal(298, met.SelectedValue);
            Assert.Equal(new byte[] { 298 & 0xFF, 298 >> 8 }, Saved().Skip(0xA6).Take(2));

            met.DroppedDown = true;
            // Pressing a key while the list is open closes the drop-down.
            Raise("CB_MetLocation", "OnKeyDown", new KeyEventArgs(Keys.V));
            Assert.False(met.DroppedDown);
        }
    }
}
