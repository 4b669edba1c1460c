/*
 * Stand-in for a DockPanelSuite theme package, none of which is served: DockPanelSuite 3.1.1 holds
 * no public theme, and a DockContent will not show without one. This plain theme docks tool windows
 * with a caption bar, shows documents as tabs that switch on a click and close on their "x" or a
 * middle click, and draws everything in the system colours.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            Skin = new DockPanelSkin();
            Measures.SplitterSize = 4;
            Measures.AutoHideSplitterSize = 4;
            Measures.DockPadding = 2;
            Extender.DockPaneCaptionFactory = new Factory();
            Extender.DockPaneStripFactory = new Factory();
            Extender.AutoHideStripFactory = new Factory();
            Extender.AutoHideWindowFactory = new Factory();
            Extender.DockWindowFactory = new Factory();
            Extender.WindowSplitterControlFactory = new Factory();
            Extender.DockPaneSplitterControlFactory = new Factory();
            Extender.DockOutlineFactory = new Factory();
            Extender.DockIndicatorFactory = new Factory();
            Extender.PaneIndicatorFactory = new Factory();
            Extender.PanelIndicatorFactory = new Factory();
        }

        private class Factory :
            DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IAutoHideStripFactory,
            DockPanelExtender.IAutoHideWindowFactory, DockPanelExtender.IDockWindowFactory, DockPanelExtender.IWindowSplitterControlFactory,
            DockPanelExtender.IDockPaneSplitterControlFactory, DockPanelExtender.IDockOutlineFactory, DockPanelExtender.IDockIndicatorFactory,
            DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory
        {
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) => new Caption(pane);
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) => new Strip(pane);
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) => new AutoHideStrip(panel);
            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) => new AutoHideWindow(panel);
            public DockWindow CreateDockWindow(DockPanel panel, DockState state) => new Window(panel, state);
            public SplitterBase CreateSplitterControl(ISplitterHost host) => new Splitter();
            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) => new PaneSplitter(pane);
            public DockOutlineBase CreateDockOutline() => new Outline();
            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler handler) => new DockPanel.DockDragHandler.DockIndicator(handler);
            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) => new Indicator();
            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) => new Indicator();
        }

        private class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            }

            protected override int MeasureHeight() => Font.Height + 6;

            protected override void OnPaint(PaintEventArgs e)
            {
                var active = DockPane.IsActivated;
                e.Graphics.FillRectangle(active ? SystemBrushes.ActiveCaption : SystemBrushes.InactiveCaption, ClientRectangle);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, new Rectangle(4, 0, Width - 8, Height),
                    active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }

            protected override void OnRefreshChanges() => Invalidate();
        }

        private class Strip : DockPaneStripBase
        {
            private const int CloseWidth = 16;

            public Strip(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            }

            private bool Documents => Appearance == DockPane.AppearanceStyle.Document;

            protected override int MeasureHeight() => Documents || Tabs.Count > 1 ? Font.Height + 10 : 0;

            /// <summary>
            /// Only repaints, so no tab is scrolled or moved into view, and tabs past the strip's
            /// right edge are cut off. The theme packages' strips make such a hidden tab reachable.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content) => Invalidate();

            protected override Rectangle GetTabBounds(Tab tab)
            {
                var x = 2;
                foreach (var other in Tabs)
                {
                    var width = TextRenderer.MeasureText(other.Content.DockHandler.TabText ?? "", Font).Width + (Documents ? CloseWidth + 12 : 12);
                    if (other == tab)
                    {
                        return new Rectangle(x, 2, width, Height - 2);
                    }

                    x += width + 2;
                }

                return Rectangle.Empty;
            }

            protected override int HitTest(Point point)
            {
                for (var i = 0; i < Tabs.Count; i++)
                {
                    if (GetTabBounds(Tabs[i]).Contains(point))
                    {
                        return i;
                    }
                }

                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                var path = new GraphicsPath();
                var bounds = RectangleToScreen(GetTabBounds(Tabs[index]));
                path.AddRectangle(DockPane.RectangleToClient(bounds));
                return path;
            }

            private static Rectangle CloseBounds(Rectangle tab) => new Rectangle(tab.Right - CloseWidth - 2, tab.Top + (tab.Height - CloseWidth) / 2, CloseWidth, CloseWidth);

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
                foreach (var tab in Tabs)
                {
                    var bounds = GetTabBounds(tab);
                    var selected = tab.Content == DockPane.ActiveContent;
                    e.Graphics.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.ControlLight, bounds);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    var text = new Rectangle(bounds.X + 6, bounds.Y, bounds.Width - (Documents ? CloseWidth + 8 : 6), bounds.Height);
                    TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, text, SystemColors.ControlText,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    if (Documents)
                    {
                        TextRenderer.DrawText(e.Graphics, "x", Font, CloseBounds(bounds), SystemColors.ControlText,
                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    }
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                var index = HitTest(e.Location);
                if (index < 0)
                {
                    return;
                }

                var content = Tabs[index].Content;
                if (e.Button == MouseButtons.Middle || (Documents && e.Button == MouseButtons.Left && CloseBounds(GetTabBounds(Tabs[index])).Contains(e.Location)))
                {
                    if (content.DockHandler.CloseButton)
                    {
                        content.DockHandler.Close();
                    }
                    return;
                }

                DockPane.ActiveContent = content;
            }

            protected override void OnRefreshChanges() => Invalidate();
        }

        private class AutoHideStrip : AutoHideStripBase
        {
            public AutoHideStrip(DockPanel panel) : base(panel)
            {
                Visible = false;
            }

            protected override int MeasureHeight() => Font.Height + 6;
            protected override IDockContent HitTest(Point point) => null;

            // The strip spans the whole panel; it stays hidden, since this theme offers no auto-hide.
            protected override void SetVisibleCore(bool value) => base.SetVisibleCore(false);
            protected override Rectangle GetTabBounds(Tab tab) => Rectangle.Empty;
        }

        private class AutoHideWindow : DockPanel.AutoHideWindowControl
        {
            public AutoHideWindow(DockPanel panel) : base(panel)
            {
            }
        }

        private class Window : DockWindow
        {
            public Window(DockPanel panel, DockState state) : base(panel, state)
            {
            }
        }

        private class Splitter : SplitterBase
        {
            protected override int SplitterSize => 4;
        }

        private class PaneSplitter : DockPane.SplitterControlBase
        {
            public PaneSplitter(DockPane pane) : base(pane)
            {
            }
        }

        private class Outline : DockOutlineBase
        {
            /// <summary>
            /// Draws nothing while a window is dragged, whereas DockPanelSuite's theme packages
            /// show an outline of the place the window would dock.
            /// </summary>
            protected override void OnShow()
            {
            }

            protected override void OnClose()
            {
            }
        }

        /// <summary>
        /// Has no size and its hit test always gives DockStyle.None, so no docking arrows appear
        /// during a drag, whereas the theme packages' pane and panel indicators draw arrows that
        /// the pointer can hit.
        /// </summary>
        private class Indicator : DockPanel.IPaneIndicator, DockPanel.IPanelIndicator
        {
            public Point Location { get; set; }
            public bool Visible { get; set; }
            public int Left => Location.X;
            public int Top => Location.Y;
            public int Right => Left + Width;
            public int Bottom => Top + Height;
            public Rectangle ClientRectangle => new Rectangle(0, 0, Width, Height);
            public Rectangle Bounds => new Rectangle(Location, new Size(Width, Height));
            public int Width => 0;
            public int Height => 0;
            public GraphicsPath DisplayingGraphicsPath => new GraphicsPath();
            public DockStyle Status { get; set; }
            public DockStyle HitTest(Point point) => DockStyle.None;
        }
    }
}
