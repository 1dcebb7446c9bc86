namespace SDSWorkshop.GUI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;



	/// <summary>
	///  Places the labelled boxes and buttons of the workshop forms.
	/// </summary>
	public class FormLayout
	{
		/// <summary>
		/// Puts a caption at (x, y) of parent and the controls after it, side by side.
		/// </summary>
		public static void AddRow(Control parent, int x, int y, string caption, params Control[] controls)
		{
			parent.Controls.Add(new Label { Text = caption, Location = new Point(x, y + 3), AutoSize = true });
			int left = x + 130;
			foreach (Control c in controls)
			{
				c.Location = new Point(left, y);
				c.Width = 80;
				parent.Controls.Add(c);
				left += 90;
			}
		}

		/// <summary>
		/// Lays out a ranges form: a minimum and a maximum box for each of a stage's three
		/// adjustment times, given in pairs.
		/// </summary>
		public static void AddRanges(Form form, string title, string firstCaption, params TextBox[] minMax)
		{
			form.Text = title;
			form.ClientSize = new Size(330, 130);
			form.Controls.Add(new Label { Text = "Minimum", Location = new Point(140, 10), AutoSize = true });
			form.Controls.Add(new Label { Text = "Maximum", Location = new Point(230, 10), AutoSize = true });
			AddRow(form, 10, 35, firstCaption, minMax[0], minMax[1]);
			AddRow(form, 10, 65, "Stock adj. time (SAT)", minMax[2], minMax[3]);
			AddRow(form, 10, 95, "Supply line adj. (SLAT)", minMax[4], minMax[5]);
		}

		public static Button AddButton(Control parent, string text, int x, int y, EventHandler click)
		{
			Button button = new Button { Text = text, Location = new Point(x, y), Width = 170 };
			button.Click += click;
			parent.Controls.Add(button);
			return button;
		}
	}
}
