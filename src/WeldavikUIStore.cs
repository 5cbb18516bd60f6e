/*
 * Keeps UI settings such as window positions and sizes in a key-value dictionary. The dictionary
 * is loaded from a binary file in the user directory at construction and written back only when
 * Save is called. The Form and WPF Window helpers store values under keys built from the type's
 * full name plus a suffix. Their load methods read the values back with the current size and
 * position as defaults. Restored positions are checked against the screen area, or moved into it,
 * so a window is not placed fully out of view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Forms;

namespace ClrLib
{
    public class WeldavikUIStore : IWeldavikUIStore
    {
        private readonly string m_filePath;
        private readonly Dictionary<string, Object> m_dict;

        public WeldavikUIStore(string userDirectory)
        {
            m_filePath = Path.Combine(userDirectory, @"moduistore.dat");

            // Only SerializationException is handled; other errors from opening or reading the
            // file reach the caller.
            if (File.Exists(m_filePath))
            {
                try
                {
                    using (FileStream s = new FileStream(m_filePath, FileMode.Open))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        m_dict = (Dictionary<string, Object>)formatter.Deserialize(s);
                    }
                }
                catch (SerializationException)
                {
                    // A truncated or damaged file gives an empty store.
                    m_dict = new Dictionary<string, Object>();
                }
            }
            else
            {
                m_dict = new Dictionary<string, Object>();
            }
        }

        public void Set(string key, Object obj)
        {
            // Overwrites any earlier value for the key; nothing reaches disk until Save.
            m_dict[key] = obj;
        }

        public Object Get(string key, Object defaultValue)
        {
            Object obj;
            if (m_dict.TryGetValue(key, out obj))
            {
                return obj;
            }
            return defaultValue;
        }

        public void Save()
        {
            // FileMode.Create replaces the whole file with the current dictionary.
            using (FileStream s = File.Open(m_filePath, FileMode.Create))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(s, m_dict);
            }
        }

        public void SetFormData(Form form)
        {
            var name = form.GetType().FullName;
            Set(name + "Location", form.Location);
            Set(name + "Width", form.Width);
            Set(name + "Height", form.Height);
        }

        public void LoadFormData(Form form)
        {
            var name = form.GetType().FullName;

            // The current size is the default, so a form that was never saved keeps its size.
            form.Width = (Get(name + "Width", form.Width) as int?).Value;
            form.Height = (Get(name + "Height", form.Height) as int?).Value;

            var location = (Get(name + "Location", form.Location) as System.Drawing.Point?).Value;

            // The form is placed there only when part of it lies on the screens.
            System.Drawing.Rectangle screens = SystemInformation.VirtualScreen;
            // Example: a form 400 wide stored at X = -350, with the screen area starting at 0,
            // passes because -350 + 400 > 0, leaving 50 pixels visible.
            if (location.X + form.Width > screens.Left && location.Y + form.Height > screens.Top)
            {
                if (location.X < screens.Right && location.Y < screens.Bottom)
                {
                    form.Location = location;
                    // A stored location also keeps Windows Forms from placing the form anew.
                    if (m_dict.ContainsKey(name + "Location"))
                    {
                        form.StartPosition = FormStartPosition.Manual;
                    }
                }
            }
        }

        public void SetWindowData(Window window)
        {
            var name = window.GetType().FullName;
            // The flag under the bare type name marks that values were saved; LoadWindowData
            // checks it before changing the window.
            Set(name, true);
            Set(name + "Left", window.Left);
            Set(name + "Top", window.Top);
            Set(name + "Width", window.Width);
            Set(name + "Height", window.Height);
        }

        public bool LoadWindowData(Window window)
        {
            var name = window.GetType().FullName;
            // A missing flag gives the default false, so a window that was never saved is left as
            // it is and false is returned.
            if ((Get(name, false) as bool?) == false)
            {
                return false;
            }
            window.Width = (Get(name + "Width", window.Width) as double?).Value;
            window.Height = (Get(name + "Height", window.Height) as double?).Value;
            window.Left = (Get(name + "Left", window.Left) as double?).Value;
            window.Top = (Get(name + "Top", window.Top) as double?).Value;

            moveWindowIntoScreenBoundariesIfOutside(window);
            
            return true;
        }

        private void moveWindowIntoScreenBoundariesIfOutside(Window window)
        {
            if (Screen.AllScreens == null || Screen.AllScreens.Length == 0)
                return;

            // The extremes start at 0, so the computed area always includes the origin, even when
            // no screen does.
            double minLeft = 0, maxRight = 0, minTop = 0, maxBottom = 0;

            //get surface of all screens
            foreach (var screen in Screen.AllScreens)
            {
                if (screen.Bounds.Left <= minLeft)
                    minLeft = screen.Bounds.Left;

                if (screen.Bounds.Right >= maxRight)
                    maxRight = screen.Bounds.Right;

                if (screen.Bounds.Top <= minTop)
                    minTop = screen.Bounds.Top;

                if (screen.Bounds.Bottom >= maxBottom)
                    maxBottom = screen.Bounds.Bottom;
            }

            // If the window sticks out past the right edge, it is moved so its right edge meets
            // the area's edge: with an area from 0 to 1920, a window at 1800 with width 400 moves
            // to 1520. The top is handled the same way.
            if (window.Left < minLeft)
                window.Left = minLeft;
            else if (window.Left + window.Width > maxRight)
                window.Left = maxRight - window.Width;

            if (window.Top < minTop)
                window.Top = minTop;
            else if (window.Top + window.Height > maxBottom)
                window.Top = maxBottom - window.Height;
        }
    }
}
