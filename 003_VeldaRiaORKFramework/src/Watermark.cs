/*
 * Draws a semi-transparent 300×150 logo over the screen and moves it to another screen position
 * every 60 seconds of real time. The first access to Instance creates the only instance, and its
 * constructor hooks Show into the GUI tick, so the logo is drawn every GUI pass from then on. Show
 * loads the texture from an embedded resource on first use and restores the GUI color and matrix
 * after drawing.
 */
using UnityEngine;
using System.IO;
using System.Reflection;
using System;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework
{
    public class Watermark
    {
        private static Watermark instance;
        private static object instanceLock = new object();

        private Texture2D texture;
        private int position = 0;
        private float nextPositionChange = 60;

        /// <summary>
        /// White at 75% alpha; the logo is tinted and faded through GUI.color.
        /// </summary>
        private Color color = new Color(1, 1, 1, 0.75f);
        private Rect bounds = new Rect(10, 10, 300, 150);

        /// <summary>
        /// Private so that only Instance creates the object; the constructor itself stores the
        /// instance.
        /// </summary>
        private Watermark()
        {
            if (instance != null)
            {
                Debug.LogError("You can't create two instances of Watermark!");
            }
            else
            {
                instance = this;
                // Integer Random.Range excludes the upper bound, so the first position is 0 to 3.
                instance.ChangePosition(UnityEngine.Random.Range(0, 4));

                Maki.Instance.GUITick += this.Show;
            }
        }

        public static Watermark Instance
        {
            get
            {
                if (instance == null)
                {
                    // Double-checked lock: the second null check stops two threads that both
                    // passed the first check from each creating an instance.
                    lock (instanceLock)
                    {
                        if (instance == null)
                        {
                            new Watermark();
                        }
                    }
                }

                return instance;
            }
        }

        public void Show()
        {
            // If loading fails, the error is logged and texture stays null, so the next call tries
            // again.
            if (this.texture == null)
            {
                try
                {
                    Assembly a = Assembly.GetExecutingAssembly();
                    Stream s = a.GetManifestResourceStream
                        ("VeldaRia.ORKFramework._WATERMARK.ORK3_logo_black_300.png");
                    // The whole stream is read into one buffer; LoadImage decodes the PNG bytes
                    // and replaces the 300×150 placeholder size.
                    byte[] data = new byte[s.Length];
                    s.Read(data, 0, data.Length);
                    s.Close();
                    this.texture = new Texture2D(300, 150);
                    this.texture.LoadImage(data);
                    this.texture.wrapMode = TextureWrapMode.Clamp;
                }
                catch
                {
                    Debug.LogError("Error accessing logo!");
                }
            }
            if (this.texture != null)
            {
                // Color and matrix are saved here and restored after drawing, so GUI code that
                // runs later is not affected.
                Color tColor = GUI.color;
                GUI.color = this.color;

                Matrix4x4 tMatrix = GUI.matrix;
                GUI.matrix = Maki.UI.DefaultScreenMatrix.Matrix;
                
                // The position changes from inside Show, so it only moves while the logo is being
                // drawn.
                if (this.nextPositionChange < Time.realtimeSinceStartup)
                {
                    ChangePosition(UnityEngine.Random.Range(0, 4));
                }

                GUI.DrawTexture(this.bounds, this.texture);

                GUI.color = tColor;
                GUI.matrix = tMatrix;
            }
        }
        
        protected void ChangePosition(int newPosition)
        {
            // Sets the next change for 60 real-time seconds from now.
            this.nextPositionChange = Time.realtimeSinceStartup + 60;
            this.position = newPosition;

            if (this.position == 1)
            {
                // The 310 is the 300 width plus a 10 margin: with a default screen width of 1280,
                // x is 970, which keeps the logo 10 units from the right edge.
                this.bounds.x = Maki.UISystem.defaultScreen.x - 310;
                this.bounds.y = 10;
            }
            else if (this.position == 2)
            {
                this.bounds.x = 10;
                // The 160 is the 150 height plus a 10 margin, which places the logo at the bottom
                // edge.
                this.bounds.y = Maki.UISystem.defaultScreen.y - 160;
            }
            else if (this.position == 3)
            {
                this.bounds.x = Maki.UISystem.defaultScreen.x - 310;
                this.bounds.y = Maki.UISystem.defaultScreen.y - 160;
            }
            else if (this.position == 5)
            {
                this.bounds.x = (Maki.UISystem.defaultScreen.x - 300) / 2;
                this.bounds.y = (Maki.UISystem.defaultScreen.y - 150) / 2;
            }
            else
            {
                // Position 0 and any value not handled above place the logo at the top-left corner
                // with a 10 margin.
                this.bounds.x = 10;
                this.bounds.y = 10;
            }
        }
    }
}
