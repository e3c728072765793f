using System;
using System.Web.UI.WebControls;
using Alrolix.Website.WebsiteManagementPlatform;
using Xunit;
using Font = Alrolix.Website.News.Font;

public class ImageEditFrameTests
{
    [Fact]
    public void AFrameKeptInTheListBoxComesBackWhole()
    {
        Guid id = Guid.NewGuid();
        ListItem text = new TextFrame(id, "第一行\n第二行", "宋体", "#ff0000", Font.EffectType.Normal, 16, 2, 10, 20, true, false, true, false, true).GetListItem();
        TextFrame tf = new TextFrame(text);
        Assert.Equal(id, tf.ID);
        Assert.Equal("第一行\n第二行", tf.Text);
        Assert.Equal("宋体", tf.FontName);
        Assert.Equal("#ff0000", tf.FontColor);
        Assert.Equal(16, tf.FontSize);
        Assert.Equal(2, tf.CharacterWidth);
        Assert.Equal(10, tf.X);
        Assert.Equal(20, tf.Y);
        Assert.True(tf.Bold && !tf.Italic && tf.Strikeout && !tf.Underline && tf.DirectionVertical);

        Guid picture = Guid.NewGuid();
        PictureFrame pf = new PictureFrame(new PictureFrame(id, picture, "图片 1", 5, 6, 70, 80).GetListItem());
        Assert.Equal(id, pf.ID);
        Assert.Equal(picture, pf.PictureID);
        Assert.Equal("图片 1", pf.PictureName);
        Assert.Equal(new[] { 5, 6, 70, 80 }, new[] { pf.X, pf.Y, pf.Width, pf.Height });
    }
}
