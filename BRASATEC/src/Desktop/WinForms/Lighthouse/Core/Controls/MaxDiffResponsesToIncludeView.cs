/*
 * Shows three radio buttons to choose which MaxDiff responses to include: best and worst, best
 * only, or worst only. The class exposes no member to read or set the choice.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

[ExcludeFromCodeCoverage]
public class MaxDiffResponsesToIncludeView : UserControl
{
    private IContainer components;
    private RadioButton radioButton1;
    private RadioButton radioButton2;
    private RadioButton radioButton3;

    /// <summary>
    /// Primary constructor
    /// </summary>
    public MaxDiffResponsesToIncludeView()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Best Only sits between the other two buttons on screen but is created third.
    /// </summary>
    private void InitializeComponent()
    {
        radioButton1 = new RadioButton();
        radioButton2 = new RadioButton();
        radioButton3 = new RadioButton();
        SuspendLayout();
        // 
        // radioButton1
        // 
        radioButton1.AutoSize = true;
        radioButton1.Location = new Point(0, 0);
        radioButton1.Name = "radioButton1";
        radioButton1.Size = new Size(174, 17);
        radioButton1.TabIndex = 0;
        radioButton1.TabStop = true;
        radioButton1.Text = "Best and Worst (recommended)";
        radioButton1.UseVisualStyleBackColor = true;
        // 
        // radioButton2
        // 
        radioButton2.AutoSize = true;
        radioButton2.Location = new Point(0, 46);
        radioButton2.Name = "radioButton2";
        radioButton2.Size = new Size(77, 17);
        radioButton2.TabIndex = 1;
        radioButton2.TabStop = true;
        radioButton2.Text = "Worst Only";
        radioButton2.UseVisualStyleBackColor = true;
        // 
        // radioButton3
        // 
        radioButton3.AutoSize = true;
        radioButton3.Location = new Point(0, 23);
        radioButton3.Name = "radioButton3";
        radioButton3.Size = new Size(70, 17);
        radioButton3.TabIndex = 2;
        radioButton3.TabStop = true;
        radioButton3.Text = "Best Only";
        radioButton3.UseVisualStyleBackColor = true;
        // 
        // MaxDiffResponsesToIncludeView
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Inherit;
        Controls.Add(radioButton3);
        Controls.Add(radioButton2);
        Controls.Add(radioButton1);
        Name = "MaxDiffResponsesToInclude";
        Size = new Size(340, 89);
        ResumeLayout(false);
        PerformLayout();
    }
}
