using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Controls;
using NorleNo.Common.GdeGfxlib;
using Xunit;

namespace Tests
{
    /// <summary>Shared set-up: a shown form holding a canvas, and solid styles.</summary>
    public abstract class P028_CanvasFixture : IDisposable
    {
        protected readonly Form m_form;
        protected readonly CyCanvas m_canvas;

        protected P028_CanvasFixture()
        {
            m_form = new Form { ClientSize = new Size(400, 300) };
            m_canvas = new CyCanvas { Dock = DockStyle.Fill };
            m_form.Controls.Add(m_canvas);
            m_form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            m_form.Close();
            m_form.Dispose();
        }

        protected static T Styled<T>(T shape, Color fill) where T : CyShape
        {
            CyStyle style = new CyStyle(new CyPen(Color.Black, 1f), new CySolidBrush(fill));
            shape.SetAllStyles(style, style, style, style, style, true);
            return shape;
        }

        protected static Color At(Bitmap bitmap, RectangleF worldBounds, float x, float y)
        {
            return bitmap.GetPixel((int)(x - worldBounds.X), (int)(y - worldBounds.Y));
        }

        protected static int CountPixels(Bitmap bitmap, RectangleF worldBounds, RectangleF area, Func<Color, bool> match)
        {
            int count = 0;
            for (int x = (int)area.Left; x < (int)area.Right; x++)
            {
                for (int y = (int)area.Top; y < (int)area.Bottom; y++)
                {
                    if (match(At(bitmap, worldBounds, x, y))) count++;
                }
            }
            return count;
        }

        protected static bool Is(Color c, Color expected)
        {
            return c.ToArgb() == expected.ToArgb();
        }

        protected static bool IsDark(Color c)
        {
            return c.R < 100 && c.G < 100 && c.B < 100;
        }
    }

    [Collection("serial")]
    public class P028_DrawingTests : P028_CanvasFixture
    {
        [Fact]
        public void LayersOfShapesAreDrawnInZOrderIntoTheBitmap()
        {
            CyShape page = Styled(new CyPageShape(new RectangleF(0, 0, 330, 240), RectangleF.Empty), Color.White);
            m_canvas.Add(CyCanvas.BackgroundLayerKey, page);
            CyShape red = Styled(new CyRectangleShape(10, 10, 100, 60), Color.Red);
            CyShape blue = Styled(new CyRectangleShape(50, 30, 100, 60), Color.Blue);
            Bitmap image = new Bitmap(20, 20);
            using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.Lime);
            CyShape picture = new CyBitmapShape(image, new PointF(200, 10));
            CyShape text = Styled(new CyTextShape("Hello", new PointF(10, 200), new Font(FontFamily.GenericSansSerif, 16), new StringFormat()), Color.Red);
            CyShape label = Styled(new CyLabledRectangleShape(new RectangleF(160, 100, 80, 40), "WWW", 16, FontFamily.GenericSansSerif, new StringFormat(), FontStyle.Bold), Color.White);
            m_canvas.Add(red, blue, picture, text, label,
                new CyEllipseShape(new RectangleF(250, 10, 60, 30)),
                new CyRoundRectShape(250, 60, 60, 30, 6),
                new CyPolygonShape(new PointF(10, 120), new PointF(60, 120), new PointF(35, 160)),
                new CyPolylineShape(new PointF(80, 120), new PointF(120, 160), new PointF(150, 120)),
                new CyLabledEllipseShape(new RectangleF(250, 110, 60, 40), "E", 10, FontFamily.GenericSansSerif, new StringFormat(), FontStyle.Regular),
                new CyLabledPolygonShape(new[] { new PointF(250, 160), new PointF(310, 160), new PointF(280, 200) }, "P", 10, FontFamily.GenericSansSerif, new StringFormat(), FontStyle.Regular),
                new CyGroupedShape(new CyRectangleShape(160, 160, 20, 20), new CyEllipseShape(new RectangleF(190, 160, 20, 20))));
            CyLayer top = m_canvas.AddLayer("Top", false);
            CyShape yellow = Styled(new CyRectangleShape(130, 40, 10, 10), Color.Yellow);
            m_canvas.Add(top, yellow);

            RectangleF wb;
            Bitmap bitmap = m_canvas.GenerateBitmap(Color.Gray, false, out wb);
            Assert.Equal(Color.Blue.ToArgb(), At(bitmap, wb, 70, 50).ToArgb());     // blue is above red
            Assert.Equal(Color.Red.ToArgb(), At(bitmap, wb, 20, 20).ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), At(bitmap, wb, 135, 45).ToArgb());  // a later layer is above both
            Assert.Equal(Color.Lime.ToArgb(), At(bitmap, wb, 210, 20).ToArgb());
            Assert.Equal(Color.White.ToArgb(), At(bitmap, wb, 5, 230).ToArgb());    // the page, under everything
            Assert.True(CountPixels(bitmap, wb, text.EditBounds, IsDark) > 10);
            Assert.True(CountPixels(bitmap, wb, RectangleF.Inflate(label.EditBounds, -3, -3), IsDark) > 10);

            m_canvas.BringItemsToFront(new[] { red });
            bitmap = m_canvas.GenerateBitmap(Color.Gray, false, out wb);
            Assert.Equal(Color.Red.ToArgb(), At(bitmap, wb, 70, 50).ToArgb());
            m_canvas.SendItemsToBack(red);
            bitmap = m_canvas.GenerateBitmap(Color.Gray, false, out wb);
            Assert.Equal(Color.Blue.ToArgb(), At(bitmap, wb, 70, 50).ToArgb());
            CyLayer layer = m_canvas.DefaultLayer;
            Assert.All(Enumerable.Range(0, layer.Count), i => Assert.Equal(i, layer.ItemAt(i).Zorder));
            Assert.Same(red, layer.ItemAt(0));

            // The control paints the same shapes through its own transform.
            using (Bitmap screen = new Bitmap(m_canvas.Width, m_canvas.Height))
            {
                m_canvas.DrawToBitmap(screen, new Rectangle(Point.Empty, screen.Size));
                Point p = Point.Round(m_canvas.WorldToClient(new PointF(70, 50)));
                Assert.True(Is(screen.GetPixel(p.X, p.Y), Color.Blue));
            }
        }
    }

    [Collection("serial")]
    public class P028_SelectionTests : P028_CanvasFixture
    {
        [Fact]
        public void HitTestingAndRubberBandPickTheTopmostAndTheEnclosedShapes()
        {
            CyShape red = Styled(new CyRectangleShape(10, 10, 100, 60), Color.Red);
            CyShape blue = Styled(new CyRectangleShape(50, 30, 100, 60), Color.Blue);
            m_canvas.Add(red, blue);
            Func<float, float, CyShape> hit = (x, y) => m_canvas.GetItemAt(m_canvas.WorldToClient(new PointF(x, y)));

            Assert.Same(blue, hit(70, 50));
            Assert.Same(red, hit(20, 20));
            Assert.Null(hit(300, 250));
            blue.Visible = false;
            Assert.Same(red, hit(70, 50));
            blue.Visible = true;

            int changes = 0;
            m_canvas.SelectedShapesChanged += delegate { changes++; };
            m_canvas.SetSelectedItems(CySelectionTypes.REPLACE, hit(70, 50));
            Assert.Equal(new[] { blue }, m_canvas.SelectedShapes);
            Assert.True(blue.Selected);
            m_canvas.SetSelectedItems(CySelectionTypes.TOGGLE, new[] { blue, red });
            Assert.Equal(new[] { red }, m_canvas.SelectedShapes);
            Assert.False(blue.Selected);

            // A rubber band over red only (blue reaches out to x = 150).
            RectangleF band = m_canvas.WorldToClient(new RectangleF(0, 0, 120, 80));
            m_canvas.SetSelectedItems(CySelectionTypes.REPLACE, m_canvas.GetItemsContained(band, true, true));
            Assert.Equal(new[] { red }, m_canvas.SelectedShapes);
            band = m_canvas.WorldToClient(new RectangleF(0, 0, 160, 100));
            m_canvas.SetSelectedItems(CySelectionTypes.REPLACE, m_canvas.GetItemsContained(band, true, true));
            Assert.Equal(2, m_canvas.SelectedShapesCount);
            Assert.True(changes >= 4);
        }

        [Fact]
        public void ZoomScalesTheWorldToClientMappingAndBack()
        {
            CyShape red = Styled(new CyRectangleShape(10, 10, 100, 60), Color.Red);
            m_canvas.Add(red);
            Func<float> width = () => m_canvas.WorldToClient(new PointF(110, 10)).X - m_canvas.WorldToClient(new PointF(10, 10)).X;
            int zoomEvents = 0;
            m_canvas.ZoomScaleChanged += delegate { zoomEvents++; };
            Assert.Equal(100f, width(), 3);

            m_canvas.ZoomScale = 2;
            Assert.Equal(2f, m_canvas.ZoomScale);
            Assert.Equal(200f, width(), 3);
            PointF round = m_canvas.ClientToWorld(m_canvas.WorldToClient(new PointF(33, 44)));
            Assert.Equal(33f, round.X, 3);
            Assert.Equal(44f, round.Y, 3);
            Assert.Same(red, m_canvas.GetItemAt(m_canvas.WorldToClient(new PointF(60, 40))));

            m_canvas.ZoomScale = 1;
            Assert.Equal(100f, width(), 3);
            Assert.Equal(2, zoomEvents);
        }
    }

    [Collection("serial")]
    public class P028_EditingTests : P028_CanvasFixture
    {
        [Fact]
        public void MovesAndResizesApplyOnCommitAndGroupsMoveTheirMembers()
        {
            CyShape red = Styled(new CyRectangleShape(10, 10, 100, 60), Color.Red);
            CyShape ellipse = new CyEllipseShape(new RectangleF(200, 10, 60, 30));
            m_canvas.Add(red, ellipse);
            int changing = 0;
            m_canvas.CanvasShapeChanging += delegate { changing++; };

            red.EditStart(false);
            red.EditMoveBy(20, 5);
            Assert.Equal(new RectangleF(10, 10, 100, 60), red.EditBounds);   // only a preview so far
            red.EditCancel();
            Assert.Equal(new RectangleF(10, 10, 100, 60), red.EditBounds);

            red.EditStart(false);
            red.EditMoveBy(15, 0);
            red.EditMoveBy(5, 5);
            Assert.Equal(new RectangleF(30, 15, 100, 60), red.EditPreviewEditBounds());
            red.EditCommit();
            Assert.Equal(new RectangleF(30, 15, 100, 60), red.EditBounds);
            red.EditStart(false);
            red.EditScaleAt(2, 1, new PointF(30, 15));
            red.EditCommit();
            Assert.Equal(new RectangleF(30, 15, 200, 60), red.EditBounds);
            Assert.Same(red, m_canvas.GetItemAtWorld(new PointF(220, 60)));  // the quad tree follows
            Assert.True(changing >= 2);

            CyGroupedShape group = new CyGroupedShape(red, ellipse);
            m_canvas.Remove(red, ellipse);
            m_canvas.Add(group);
            Assert.Same(group, red.Parent);
            group.MoveBy(0, 100);
            Assert.Equal(115f, red.EditBounds.Y, 3);
            Assert.Equal(110f, ellipse.EditBounds.Y, 3);
            Assert.Same(group, m_canvas.GetItemAtWorld(new PointF(100, 140)));
            Assert.Equal(1, m_canvas.ShapeCount);
            Assert.Equal(0, group.Zorder);
        }

        [Fact]
        public void TextEditedInPlaceUndoesRedoesAndCommits()
        {
            CyTextShape text = Styled(new CyTextShape("Hello", new PointF(20, 20), new Font(FontFamily.GenericSansSerif, 12), new StringFormat()), Color.Black);
            m_canvas.Add(text);

            text.StartTextEdit();
            Assert.True(text.IsEditingText);
            CyTextShapeEditBox box = m_canvas.Controls.OfType<CyTextShapeEditBox>().Single();
            Assert.Equal("Hello", box.Text);
            box.Text = "Hello world";
            box.Text = "Hello world!";
            Assert.True(text.CanUndoEditText);

            text.UndoTextEdit();
            Assert.Equal("Hello world", box.Text);
            text.UndoTextEdit();
            Assert.Equal("Hello", box.Text);
            Assert.False(text.CanUndoEditText);
            text.RedoTextEdit();
            Assert.Equal("Hello world", box.Text);

            text.CommitTextEdit();
            Assert.False(text.IsEditingText);
            Assert.Empty(m_canvas.Controls.OfType<CyTextShapeEditBox>());
            Assert.Equal("Hello world", text.DisplayText);
        }
    }

    [Collection("serial")]
    public class P028_ArchiveTests : P028_CanvasFixture
    {
        [Fact]
        public void APageOfShapesSavesThroughTheArchiverAndLoadsBackEqual()
        {
            Bitmap image = new Bitmap(8, 8);
            using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.Lime);
            CyShape[] page =
            {
                Styled(new CyRectangleShape(10, 10, 100, 60), Color.Red),
                new CyPolylineShape(new PointF(10, 100), new PointF(60, 140), new PointF(90, 100)),
                Styled(new CyEllipseShape(new RectangleF(120, 10, 60, 30)), Color.Blue),
                new CyRoundRectShape(120, 60, 60, 30, 5),
                Styled(new CyTextShape("Saved", new PointF(10, 160), new Font(FontFamily.GenericSansSerif, 14), new StringFormat()), Color.Black),
                new CyBitmapShape(image, new PointF(200, 60)),
                new CyGroupedShape(new CyRectangleShape(200, 100, 20, 20), new CyPolygonShape(new PointF(230, 100), new PointF(250, 120), new PointF(230, 120))),
                Styled(new CyLabledRectangleShape(new RectangleF(260, 10, 60, 30), "WWW", 14, FontFamily.GenericSansSerif, new StringFormat(), FontStyle.Bold), Color.White),
                new CyLabledEllipseShape(new RectangleF(260, 60, 60, 40), "E", 12, FontFamily.GenericSansSerif, new StringFormat(), FontStyle.Regular),
                new CyLabledPolygonShape(new[] { new PointF(260, 110), new PointF(320, 110), new PointF(290, 150) }, "P", 12, FontFamily.GenericSansSerif, new StringFormat(), FontStyle.Regular),
            };
            page[2].pvt_SingleRotateAt(30, page[2].Center);

            // Saved to a stream and loaded back: the shapes' save hooks, their archiver
            // constructors and their load fixups.
            CyShape[] loaded;
            using (MemoryStream stream = new MemoryStream())
            {
                CyArchiver.CreateAndSerialize(stream, page);
                stream.Position = 0;
                loaded = (CyShape[])CyArchiver.CreateAndDeserialize(stream);
            }

            Assert.Equal(page.Select(s => s.GetType()), loaded.Select(s => s.GetType()));
            for (int i = 0; i < page.Length; i++)
            {
                Assert.NotSame(page[i], loaded[i]);
                RectangleF a = page[i].EditBounds, b = loaded[i].EditBounds;
                Assert.Equal(new[] { a.X, a.Y, a.Width, a.Height }.Select(v => Math.Round(v, 3)), new[] { b.X, b.Y, b.Width, b.Height }.Select(v => Math.Round(v, 3)));
            }
            Assert.Equal("Saved", ((CyTextShape)loaded[4]).DisplayText);
            Assert.Equal(page[1].GPath.PathPoints, loaded[1].GPath.PathPoints);
            Assert.Equal(Color.Black, ((CyLabledRectangleShape)loaded[7]).LabelColor);

            m_canvas.Add(page);
            RectangleF wb1, wb2;
            Bitmap before = m_canvas.GenerateBitmap(Color.White, false, out wb1);
            m_canvas.Clear();
            m_canvas.Add(loaded);
            Bitmap after = m_canvas.GenerateBitmap(Color.White, false, out wb2);
            Assert.Equal(before.Size, after.Size);
            int w = before.Width;
            Assert.Equal(0, Enumerable.Range(0, w * before.Height).Count(k => before.GetPixel(k % w, k / w) != after.GetPixel(k % w, k / w)));
        }
    }
}
