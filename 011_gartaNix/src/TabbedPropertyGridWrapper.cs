/*
 * Hosts a TabbedPropertyGrid anchored to all four edges so it resizes with this control, and
 * exposes it through TabbedPropertyGridControl; its Leave handler only writes a debug line.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace gartaNix
{
	public class TabbedPropertyGridWrapper : UserControl
	{
		private IContainer components;

		private TabbedPropertyGrid tabbedPropertyGridCtrl;
		public TabbedPropertyGrid TabbedPropertyGridControl
		{
			get { return this.tabbedPropertyGridCtrl; }
		}

		public TabbedPropertyGridWrapper()
		{
			InitializeComponent();
		}

		private void tabbedPropertyGridCtrl_Leave(object? sender, EventArgs e)
		{
			System.Diagnostics.Debug.WriteLine("Sali");
		}

		protected override void Dispose(bool disposing)
		{
			if ((disposing) && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.tabbedPropertyGridCtrl = new TabbedPropertyGrid();
			this.SuspendLayout();
			this.tabbedPropertyGridCtrl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
					| AnchorStyles.Left)
					| AnchorStyles.Right)));
			this.tabbedPropertyGridCtrl.Location = new System.Drawing.Point(17, 15);
			this.tabbedPropertyGridCtrl.Name = "tabbedPropertyGridCtrl";
			this.tabbedPropertyGridCtrl.Size = new System.Drawing.Size(233, 273);
			this.tabbedPropertyGridCtrl.TabIndex = 0;
			this.tabbedPropertyGridCtrl.Leave += new System.EventHandler(this.tabbedPropertyGridCtrl_Leave);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add((Control)this.tabbedPropertyGridCtrl);
			base.Name = "TabbedPropertyGridWrapper";
			base.Size = new System.Drawing.Size(265, 301);
			this.ResumeLayout(false);
		}
	}
}
