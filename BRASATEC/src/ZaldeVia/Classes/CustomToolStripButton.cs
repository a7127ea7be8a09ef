using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// This class was created to customize the layout and painting of a ToolStripButton.
	/// </summary>
	[Browsable(false)]
	public class CustomToolStripButton : ToolStripButton
	{
		/// <summary>
		/// Recomputed on every paint from ContentRectangle, so they only hold layout for the
		/// current size and TextImageRelation.
		/// </summary>
		private Rectangle imageRect;
		private Rectangle textRect;
		//Setting for new button size
		const int adjustment = 3;
		/// <summary>
		/// Gap in pixels above the image; the text is placed below the image by this plus
		/// adjustment, minus 2.
		/// </summary>
		const int topBottomPadding = 5;

		/// <summary>
		/// Increasing the size of the button
		/// </summary>
		public override System.Drawing.Size GetPreferredSize(System.Drawing.Size constrainingSize)
		{
			var size = base.GetPreferredSize(constrainingSize);
			// Example: a base preferred height of 22 becomes 25, giving the extra room used by
			// topBottomPadding.
			size.Height += adjustment;
			return size;
		}

		/// <summary>
		/// Painting (drawing) the button
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing custom is drawn in the designer; the button paints blank there.
			if (this.DesignMode)
				return;

			if (this.Owner?.Renderer != null)
			{
				// Margin is reset on each paint, so a margin set elsewhere is overwritten once the
				// button first draws.
				this.Margin = new Padding(1, 2, 1, 2);
				// Only ImageAboveText updates the rectangles; other relations are painted by the
				// base class.
				if (this.TextImageRelation != TextImageRelation.ImageAboveText)
				{
					base.OnPaint(e);
					return;
				}
				ComputeImageAndTextLayout();
				this.Owner.Renderer.DrawButtonBackground(new ToolStripItemRenderEventArgs(e.Graphics, this));
				ToolStripItemImageRenderEventArgs imageArgs = new ToolStripItemImageRenderEventArgs(e.Graphics, this, imageRect);
				this.Owner.Renderer.DrawItemImage(imageArgs);
				ToolStripItemTextRenderEventArgs textArgs = new ToolStripItemTextRenderEventArgs(e.Graphics, this, this.Text,
						textRect, this.ForeColor, this.Font, this.TextAlign);
				this.Owner.Renderer.DrawItemText(textArgs);
			}
		}

		/// <summary>
		/// Computing the image and test layouts.
		/// </summary>
		private void ComputeImageAndTextLayout()
		{
			if (this.TextImageRelation == TextImageRelation.ImageAboveText)
			{
				// Centres the image horizontally, e.g. content width 40 and image width 16 gives
				// an offset of 12. Image must not be null here.
				int pointX = this.ContentRectangle.Left + (this.ContentRectangle.Width - this.Image.Width) / 2;
				imageRect = new Rectangle(pointX, this.ContentRectangle.Top + topBottomPadding, this.Image.Width, this.Image.Height);
				// Text top is image height + 3 + 5 - 2, e.g. 6 pixels below a 16-pixel image's
				// height, measured from 0, not from ContentRectangle.Top.
				textRect = new Rectangle(this.ContentRectangle.Left, imageRect.Height + adjustment + topBottomPadding - 2, this.ContentRectangle.Width, this.ContentRectangle.Height - imageRect.Height - topBottomPadding);
			}
		}
	}
}
