/*
 * Builds two 264-byte card images, one Pokémon and one item, by writing numbers and UTF-16 text at
 * fixed offsets. Each image is written into the test's temporary folder and opened through
 * form.OpenCard. The tests then check what the controls show and require Saved, which calls
 * form.SaveCard, to give back exactly the same bytes. Other tests check that a file of the wrong
 * size is refused without changing the form, that Ctrl+X and Ctrl+Q are routed differently, and
 * that Reset brings back the default card.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace WC6Editor.Tests
{
    public class CardFileTests : FormTest
    {
        /// <summary>
        /// Writes a card of the format note's layout, every other byte zero.
        /// </summary>
        internal static byte[] Card(bool isItem, Action<Action<int, int, int>, Action<int, string>> fill)
        {
            // Before fill runs, only the type flag at 0x51, the two 0xFF bytes at 0x66 and 0x67,
            // and 0x76 on item cards are set. Every other byte stays zero, and that zero also ends
            // each text field.
            byte[] data = new byte[264];
            data[0x51] = (byte)(isItem ? 1 : 0);
            data[0x66] = data[0x67] = 0xFF;
            if (isItem)
                data[0x76] = 0xFF;
            // BitConverter.GetBytes gives four bytes in machine order, and only the first size
            // bytes are copied, so on a little-endian machine number(0x74, 2, 0x8801) writes 01
            // then 88. The text writer adds no terminator: "Test Card" fills 18 bytes, from 0x02
            // to 0x13.
            fill((offset, size, value) => Array.Copy(BitConverter.GetBytes(value), 0, data, offset, size),
                (offset, text) => Encoding.Unicode.GetBytes(text).CopyTo(data, offset));
            return data;
        }

        internal static readonly byte[] Pokemon = Card(false, (number, text) =>
        {
            number(0x00, 2, 1234);
            text(0x02, "Test Card");
            // The date is stored as the decimal number yyyymmdd, and the test expects the date
            // picker to show 15 March 2014.
            number(0x4C, 4, 20140315);
            number(0x50, 1, 7);
            number(0x52, 1, 2);
            number(0x68, 2, 12345);
            number(0x6A, 2, 54321);
            number(0x6C, 1, 3);
            // The value is above int.MaxValue, so it needs an unchecked cast; the test expects
            // TB_EC to show "DEADBEEF".
            number(0x70, 4, unchecked((int)0xDEADBEEF));
            number(0x74, 2, 0x8801); // Country, Battle Champ, and the bit no ribbon uses
            number(0x76, 1, 16);
            number(0x78, 2, 234);
            // Moves at 0x7A to 0x80 get 1 to 4, and relearn moves at 0xD8 to 0xDE get 5 to 8. The
            // test reads Pound for Move1, and Mega Punch and Ice Punch for relearn moves 1 and 4.
            for (int i = 0; i < 4; i++)
            {
                number(0x7A + 2 * i, 2, 1 + i);
                number(0xD8 + 2 * i, 2, 5 + i);
            }
            // Species 6 with form 2 is shown as Charizard, Mega Charizard Y, because that form
            // list is "", X, Y.
            number(0x82, 2, 6);
            number(0x84, 1, 2);
            text(0x86, "Blaze");
            number(0xA0, 1, 3);
            number(0xA1, 1, 1);
            number(0xA2, 1, 2);
            number(0xA4, 2, 7);
            number(0xA6, 2, 40001);
            number(0xA8, 1, 9);
            // The six bytes from 0xA9 get 10 to 60; the test reads Cool at 0xA9 as 10 and Sheen at
            // 0xAE as 60.
            for (int i = 0; i < 6; i++)
                number(0xA9 + i, 1, 10 * (i + 1));
            // 0xFF is shown as "Random" and 0xFE as "31"; any other byte is "Fixed", with the
            // value put in the text box.
            int[] ivs = { 31, 0xFF, 0xFE, 5, 20, 0xFF }; // HP, Atk, Def, Spe, SpA, SpD
            for (int i = 0; i < 6; i++)
                number(0xAF + i, 1, ivs[i]);
            number(0xB5, 1, 1);
            text(0xB6, "Ash");
            number(0xD0, 1, 50);
            number(0xD1, 1, 1);
            number(0xD4, 4, 0x12345678);
        });

        internal static readonly byte[] Item = Card(true, (number, text) =>
        {
            number(0x00, 2, 2000);
            text(0x02, "Rare Candy Gift");
            number(0x4C, 4, 20151224);
            number(0x50, 1, 1);
            // The item card puts the item at 0x68, which is 50 here, and the quantity at 0x70. The
            // test expects "Rare Candy" and "3".
            number(0x68, 2, 50);
            number(0x70, 2, 3);
        });

        private string Write(string name, byte[] data)
        {
            // Only the file name goes into TB_Loaded, so each test picks a name it can check.
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        [Fact]
        public void PokemonCardIsShownAndSavedByteForByte()
        {
            form.OpenCard(Write("pokemon.wc6", Pokemon));

            Assert.Equal("pokemon.wc6", Get<TextBox>("TB_Loaded").Text);
            Assert.Equal(1234, Get<NumericUpDown>("TB_CARDID").Value);
            Assert.Equal("Test Card", Get<TextBox>("TB_CARDNAME").Text);
            Assert.Equal(new DateTime(2014, 3, 15), Get<DateTimePicker>("CAL_MetDate").Value);
            Assert.Equal(7, Get<ComboBox>("CB_Location").SelectedIndex);
            Assert.Equal("Pokémon", Get<ComboBox>("CB_WCType").Text);
            Assert.Equal(2, Get<ComboBox>("CB_Status").SelectedIndex);
            Assert.Equal("FF", Get<TextBox>("magic66").Text);
            Assert.Equal("Charizard", Get<ComboBox>("CB_Species").Text);
            Assert.Equal("Mega Charizard Y", Get<ComboBox>("CB_Form").Text);
            Assert.Equal("Blaze", Get<TextBox>("TB_Nickname").Text);
            Assert.Equal("50", Get<MaskedTextBox>("TB_Level").Text);
            Assert.Equal("Adamant", Get<ComboBox>("CB_Nature").Text);
            Assert.Equal("Hidden", Get<ComboBox>("CB_Ability").Text);
            Assert.Equal("Female", Get<ComboBox>("CB_Gender").Text);
            Assert.Equal("Cherish Ball", Get<ComboBox>("CB_Ball").Text);
            Assert.Equal("Leftovers", Get<ComboBox>("CB_HeldItem").Text);
            Assert.Equal("Lovely place", Get<ComboBox>("CB_MetLocation").Text);
            Assert.True(Get<CheckBox>("CB_EggStatus").Checked);
            Assert.Equal("Pound", Get<ComboBox>("CB_Move1").Text);
            Assert.Equal("Mega Punch", Get<ComboBox>("CB_RelearnMove1").Text);
            Assert.Equal("Ice Punch", Get<ComboBox>("CB_RelearnMove4").Text);
            Assert.Equal("10", Get<MaskedTextBox>("TB_Cool").Text);
            Assert.Equal("60", Get<MaskedTextBox>("TB_Sheen").Text);
            Assert.Equal(new[] { "Fixed", "Random", "31", "Fixed", "Fixed", "Random" },
                new[] { "CB_HPIV", "CB_ATKIV", "CB_DEFIV", "CB_SPEIV", "CB_SPAIV", "CB_SPDIV" }.Select(n => Get<ComboBox>(n).Text));
            Assert.Equal("31", Get<MaskedTextBox>("TB_HPIV").Text);
            Assert.Equal("5", Get<MaskedTextBox>("TB_SPEIV").Text);
            Assert.Equal("20", Get<MaskedTextBox>("TB_SPAIV").Text);
            Assert.Equal(new[] { true, false, false, true }, new[] { "r1", "r2", "r3", "r4" }.Select(n => Get<CheckBox>(n).Checked));
            Assert.Equal("Ash", Get<TextBox>("TB_OT").Text);
            Assert.Equal("12345", Get<MaskedTextBox>("TB_TID").Text);
            Assert.Equal("54321", Get<MaskedTextBox>("TB_SID").Text);
            Assert.Equal("Female", Get<ComboBox>("CB_TrainerGender").Text);
            Assert.Equal("Fixed", Get<ComboBox>("CB_PID").Text);
            Assert.Equal("12345678", Get<TextBox>("TB_PID").Text);
            Assert.Equal("Fixed", Get<ComboBox>("CB_EC").Text);
            Assert.Equal("DEADBEEF", Get<TextBox>("TB_EC").Text);

            // Checks the round trip: a field the form ignores, or writes back differently, changes
            // the saved bytes and fails the test.
            Assert.Equal(Pokemon, Saved());
        }

        [Fact]
        public void ItemCardIsShownAndSavedByteForByte()
        {
            form.OpenCard(Write("item.bin", Item));

            Assert.Equal("Item", Get<ComboBox>("CB_WCType").Text);
            Assert.Equal("Rare Candy", Get<ComboBox>("CB_Item_Item").Text);
            Assert.Equal("3", Get<MaskedTextBox>("TB_Quantity").Text);
            Assert.Equal("Rare Candy Gift", Get<TextBox>("TB_CARDNAME").Text);
            Assert.Equal(Item, Saved());
        }

        [Fact]
        public void FileOfAnotherSizeIsRefusedAndChangesNothing()
        {
            // The default card is saved first, so the test can show that the refused open left
            // every field as it was.
            byte[] before = Saved();
            byte[] tooLong = new byte[265];
            Pokemon.CopyTo(tooLong, 0);

            var error = Assert.Throws<InvalidDataException>(() => form.OpenCard(Write("long.wc6", tooLong)));
            // The error message must give the file's actual size, 265 bytes here, one more than
            // the 264-byte card.
            Assert.Contains("265 bytes", error.Message);
            Assert.Equal("(Default)", Get<TextBox>("TB_Loaded").Text);
            Assert.Equal(before, Saved());
        }

        [Fact]
        public void CutIsLeftToTheTextBoxAndExitHasItsOwnShortcut()
        {
            TextBox name = Get<TextBox>("TB_CARDNAME");
            name.Focus();
            // ProcessCmdKey is protected, so reflection calls it on the focused text box. It is
            // given a key-down message (0x100) whose wParam holds only the key code, and the
            // modifiers are passed separately.
            Func<Keys, bool> press = keys => (bool)typeof(Control).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(name, new object[] { Message.Create(name.Handle, 0x100, (IntPtr)(keys & Keys.KeyCode), IntPtr.Zero), keys });

            // False means no shortcut took Ctrl+X, so the text box's own cut still works. Ctrl+Q
            // returns true, and the form is disposed once DoEvents runs the close.
            Assert.False(press(Keys.Control | Keys.X));
            Application.DoEvents();
            Assert.False(form.IsDisposed);
            Assert.True(press(Keys.Control | Keys.Q));
            Application.DoEvents();
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ResetAfterAnOpenGivesBackTheDefaultCard()
        {
            byte[] atStart = Saved();
            form.OpenCard(Write("pokemon.wc6", Pokemon));
            Get<Button>("B_Reset").PerformClick();

            Assert.Equal("(Default)", Get<TextBox>("TB_Loaded").Text);
            byte[] reset = Saved();
            Assert.Equal(atStart, reset);
            // The reset card is a Pokémon card with no species, random nature (0xA0 = 0xFF), PID
            // type 1 at 0xA3, and all six IV bytes at 0xFF.
            Assert.Equal(new byte[] { 0, 0 }, new[] { reset[0x51], reset[0x82] });
            Assert.Equal(0xFF, reset[0x66]);
            Assert.Equal(0xFF, reset[0xA0]);
            Assert.Equal(1, reset[0xA3]);
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, reset.Skip(0xAF).Take(6));
        }
    }
}
