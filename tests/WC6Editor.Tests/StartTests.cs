/*
 * Checks that each drop-down list holds the expected names at their numeric values, which includes
 * the gaps between value ranges such as met locations 22, 30001, 40001 and 60002. It also checks
 * how many entries several lists have, and that every top-level control fits inside the form's
 * client area.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WC6Editor.Tests
{
    public class StartTests : FormTest
    {
        /// <summary>
        /// Setting SelectedValue does not pick an entry if the value is not in the list, so the
        /// assert fails on any missing value before the displayed name is returned.
        /// </summary>
        private string NameOf(string list, int value)
        {
            ComboBox cb = Get<ComboBox>(list);
            cb.SelectedValue = value;
            Assert.Equal(value, cb.SelectedValue);
            return cb.Text;
        }

        [Fact]
        public void ListsHoldTheirNamesAtTheirValues()
        {
            Assert.Equal("Pikachu", NameOf("CB_Species", 25));
            Assert.Equal("Genesect", NameOf("CB_Species", 649));
            Assert.Equal("Pound", NameOf("CB_Move1", 1));
            Assert.Equal("Hyperspace Fury", NameOf("CB_RelearnMove4", 621));
            Assert.Equal("Master Ball", NameOf("CB_HeldItem", 1));
            Assert.Equal("Leftovers", NameOf("CB_Item_Item", 234));
            Assert.Equal("Hardy", NameOf("CB_Nature", 0));
            // Nature values run from 0 for Hardy, and 0xFF is the "Random" entry.
            Assert.Equal("Random", NameOf("CB_Nature", 0xFF));
            Assert.Equal("Cherish Ball", NameOf("CB_Ball", 16));
            Assert.Equal("Fast Ball", NameOf("CB_Ball", 17));
            Assert.Equal("Dream Ball", NameOf("CB_Ball", 25));
            Assert.Equal("Lumiose City", NameOf("CB_MetLocation", 22));
            Assert.Equal("Link trade (arrive)", NameOf("CB_MetLocation", 30001));
            Assert.Equal("Lovely place", NameOf("CB_MetLocation", 40001));
            Assert.Equal("Day-Care Couple", NameOf("CB_MetLocation", 60002));

            Get<ComboBox>("CB_Species").SelectedValue = 6;
            // Charizard's form list begins with an empty entry for the base form, followed by the
            // two Mega forms.
            Assert.Equal(new object[] { "", "Mega Charizard X", "Mega Charizard Y" }, Get<ComboBox>("CB_Form").Items.Cast<object>());
            Assert.Equal(5, Get<ComboBox>("CB_Ability").Items.Count);
            Assert.Equal(4, Get<ComboBox>("CB_Gender").Items.Count);
            Assert.Equal(3, Get<ComboBox>("CB_SPEIV").Items.Count);
            Assert.Equal(256, Get<ComboBox>("CB_Location").Items.Count);
        }

        [Fact]
        public void ClientAreaCoversEveryBox()
        {
            // Only the form's direct children are checked; controls inside a group box are not
            // tested against the client area.
            foreach (Control c in form.Controls)
            {
                Assert.True(c.Right <= form.ClientSize.Width, c.Name);
                Assert.True(c.Bottom <= form.ClientSize.Height, c.Name);
            }
        }
    }
}
