/*
 * Loads a JSON file into a JObject, reads and overwrites existing values by JSONPath-style keys,
 * and writes the whole object back to the same path. A black full-screen rectangle shows a loading
 * message, blocks the player, and after a timer fires lets the caller hide it again. gameInfo
 * groups the player, level grid, level picture and transition screen, and gives the level grid its
 * own copy when cloned or copied.
 */
using System;
using PABCSystem;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Media;
using WPFObjects;
using System.IO;
using GraphWPF;
using System.Windows.Controls;
using System.Text;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LAEngine
{
    public class LALoader
    {
        internal JObject jObj;
        internal string path;
        public void NormalizePath()
        {
            if (string.IsNullOrEmpty(path)) path = "";
        }
        /// <summary>
        /// Reads and parses the file at once, so a missing file or invalid JSON throws here rather
        /// than on a later GetValue.
        /// </summary>
        public LALoader(string path)
        {
            NormalizePath();
            this.path = path;
            
            var jText = File.ReadAllText(path, Encoding.UTF8);
            jObj = JObject.Parse(jText);
        }
        /// <summary>
        /// Leaves jObj unset and turns the null path into an empty string.
        /// </summary>
        protected internal LALoader()
        {
            NormalizePath();
        }
        /// <summary>
        /// SelectToken takes a JSONPath-style key such as "player.speed". A missing key prints a
        /// message and returns default(TL), for example 0 for int, so callers cannot tell a missing
        /// key from a stored zero.
        /// </summary>
        public TL GetValue<TL>(string key)
        {
            TL res = default;
            var t = jObj.SelectToken(key);
            if (t == null)
            {
                PABCSystem.PABCSystem.Writeln("Такого ключа не существует!");
            }
            else
            {
                res = t.ToObject<TL>();
            } 
            return res;
        }
        /// <summary>
        /// Only replaces a token that already exists; a missing key prints a message and adds
        /// nothing. Changes stay in memory until SaveFile.
        /// </summary>
        public void SetValue<TL>(string key, TL val)
        {
            var t = JToken.FromObject(val);
            var t1 = jObj.SelectToken(key);
            if (t1 == null)
            {
                PABCSystem.PABCSystem.Writeln("Такого ключа ", key, " не существует!");
            }
            else
            {
                t1.Replace(t);
            }
        }
        /// <summary>
        /// Overwrites the file with the entire current object, not just the changed keys.
        /// </summary>
        public void SaveFile()
        {
            File.WriteAllText(path, jObj.ToString(), Encoding.UTF8);
        }
    }
    public class TransitionHideTimer
    {
        public TransitionPic Owner;
        public Timers.Timer HideTimer;
        public void Initialize()
        {
        }
        public TransitionHideTimer()
        {
            Initialize();
        }
        /// <summary>
        /// Stopping the timer keeps this callback from running more than once per Show. From then
        /// on CanHide reports true and the text asks for SPACE.
        /// </summary>
        public void OnTimerElapsed()
        {
            Owner.isCanHide = true;
            Owner.Backdrop.Text = "Для продолжения нажмите SPACE";
            HideTimer.Stop();
        }
    }
    public class TransitionPic
    {
        internal RectangleWPF Backdrop;
        internal bool isCanHide;
        public void InitializeComponents()
        {
        }
        public TransitionPic()
        {
            InitializeComponents();
            Backdrop = new RectangleWPF(0, 0, 1296, 768, Colors.Black);
            Backdrop.FontColor = Colors.White;
            Backdrop.FontSize = 24;
            Backdrop.TextAlignment = Alignment.Center;
        }
        /// <summary>
        /// Each call makes a new hide timer with an interval of 2000. Until it fires, CanHide stays
        /// false.
        /// </summary>
        public void Show(ref PlayerWorld player)
        {
            TransitionHideTimer hideTimer = new TransitionHideTimer();
            hideTimer.Owner = this;
            if (player != null) player.isBlocked = true;
            Backdrop.Visible = true;
            Backdrop.Text = "Загрузка уровня...";
            hideTimer.HideTimer = new Timers.Timer(2000, new Timers.TimerCallback(hideTimer.OnTimerElapsed));
            hideTimer.HideTimer.Start();
        }
        /// <summary>
        /// Resets the flag so the next Show must wait for its own timer again.
        /// </summary>
        public void Hide(ref PlayerWorld player)
        {
            if (player != null) player.isBlocked = false;
            isCanHide = false;
            Backdrop.Visible = false;
        }
        public void ToFront()
        {
            Backdrop.ToFront();
        }
        public bool CanHide
        {
            get
            {
                return isCanHide;
            }
        }

        public RectangleWPF Picture
        {
            get
            {
                return Backdrop;
            }
            set
            {
                Backdrop = value;
            }
        }
    }
    public struct gameInfo
    {
        public PlayerWorld player;
        public levelGridArr levelGrid;
        public PictureWPF levelPicture;
        public TransitionPic transPic;
        public void EnsureGrid()
        {
            if (levelGrid is null) levelGrid = new levelGridArr();
        }
        /// <summary>
        /// The level grid is cloned; the player, picture and transition screen stay shared
        /// references. EnsureGrid's fresh grid is replaced at once by the clone.
        /// </summary>
        public gameInfo Clone()
        {
            gameInfo t = default;
            t.EnsureGrid();
            t.player = player;
            t.levelGrid = levelGrid.Clone();
            t.levelPicture = levelPicture;
            t.transPic = transPic;
            return t;
        }
        /// <summary>
        /// Like Clone but fills this instance in place, so a.levelGrid must not be null.
        /// </summary>
        public void CopyFrom(gameInfo a)
        {
            player = a.player;
            levelGrid = a.levelGrid.Clone();
            levelPicture = a.levelPicture;
            transPic = a.transPic;
        }
        public void PinLevelGrid()
        {
            GCHandle.Alloc(levelGrid);
        }
        /// <summary>
        /// Checks fields in order and returns false at the first one that differs. The grids are
        /// compared through clones using levelGridArr's own != operator.
        /// </summary>
        public static bool operator ==(gameInfo a, gameInfo b)
        {
            if (a.player != b.player)
                return false;
            if (a.levelGrid.Clone() != b.levelGrid.Clone())
                return false;
            if (a.levelPicture != b.levelPicture)
                return false;
            if (a.transPic != b.transPic)
                return false;
            return true;
        }

        /// <summary>
        /// Mirrors ==, returning true at the first differing field.
        /// </summary>
        public static bool operator !=(gameInfo a, gameInfo b)
        {
            if (a.player != b.player)
                return true;
            if (a.levelGrid.Clone() != b.levelGrid.Clone())
                return true;
            if (a.levelPicture != b.levelPicture)
                return true;
            if (a.transPic != b.transPic)
                return true;
            return false;
        }

    }
}
