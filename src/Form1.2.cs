using System;
using System.Windows.Forms;

namespace WC6Editor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// One shared instance, because Random objects created close together on .NET Framework can
        /// get the same time-based seed and repeat values.
        /// </summary>
        private static Random rand = new Random();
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
