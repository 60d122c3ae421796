/*
 * Runs xUnit checks of batch compression and of the window against sample images in an "in" folder
 * above the build output.
 */
using System;
using System.IO;
using JPGCompress;
using Xunit;

public class Tests
{
    static string Dir = AppDomain.CurrentDomain.BaseDirectory + "/../../../in/";

    [Fact]
    public void BatchPath()
    {
        string dest = Path.GetTempPath() + Guid.NewGuid();
        Program.RunCmd(new[] { Dir, dest });
        Assert.True(new FileInfo(dest + "/a.jpg").Length < new FileInfo(Dir + "a.jpg").Length);
        // Without "-sub", the subfolder is not reproduced in the destination.
        Assert.False(Directory.Exists(dest + "/sub"));
        // Reuses the same destination, now adding subfolder contents.
        Program.RunCmd(new[] { Dir, dest, "-sub" });
        Assert.True(File.Exists(dest + "/sub/b.jpg"));
    }

    [Fact]
    public void Window()
    {
        // Set before construction, because control texts are resolved in field initializers and
        // the constructor.
        LO.LanguageCode = "es-ES";
        var form = new JpgMain();
        form.Show();
        form.txtSrc.Text = Dir + "a.jpg";
        form.txtDest.Text = Path.GetTempPath() + Guid.NewGuid();
        form.btnCompress.PerformClick();
        Assert.Equal("Comprimir", form.btnCompress.Text);
        Assert.Contains("1 of 1", form.lblLog.Text);
        Assert.True(File.Exists(VAR.ConfigPath));
        // Removes the file that the click wrote, so later runs fall back to quality 75.
        VAR.DeleteConfig();
        Assert.False(File.Exists(VAR.ConfigPath));
    }
}
