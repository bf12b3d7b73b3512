/*
 * Runs brushes on inputs they must leave alone or reject. Literal and block-comment contents must
 * come back untouched, unbalanced braces must fail, and a self-applying macro must throw rather
 * than loop.
 */
extern alias batch;
using System;
using System.Collections.Generic;
using System.IO;
using Melnovan.CBrush;
using Xunit;
using BrushUtility = batch::Melnovan.CBrush.BrushUtility;

// ブラシが拠っている決まり: リテラルとコメントの中は変えない、不正な入力では例外を投げる
public class BrushRuleTests
{
    [Theory]
    [InlineData("代入の空白")]
    [InlineData("カンマの空白")]
    [InlineData("セミコロンの空白")]
    [InlineData("論理演算子の空白")]
    [InlineData("条件演算子の空白")]
    [InlineData("連続空白の縮小")]
    [InlineData("波括弧内の空白")]
    [InlineData("括弧内の空白除去")]
    [InlineData("余分なカンマの除去")]
    [InlineData("セミコロン後の改行")]
    [InlineData("複雑な括弧の分割")]
    [InlineData("リテラルの小文字化")]
    [InlineData("字下げの統一")]
    public void LiteralsAndBlockComments_AreLeftAlone(string name)
    {
        // The literal and the block comment each hold a target for every listed brush, while the
        // code outside is already in final form, so any change means a brush reached inside.
        string text = "s = \"a=b ,c;  d&&e?f:g [ h ] {0xFF, }\" /* x=y ,z;  w||v { } */;";
        Assert.Equal(text, Run.Brush(name, text));
    }

    [Theory]
    [InlineData("字下げの統一", "f() {\n}\n}")]
    [InlineData("字下げの統一", "f() {\n")]
    [InlineData("コメントの位置揃え", "f() {\n}\n}")]
    [InlineData("コメントの位置揃え", "f() {\n")]
    public void UnbalancedBraces_Throw(string name, string text)
    {
        // Each input has one closing brace too many or one missing, and both brushes must throw.
        Assert.ThrowsAny<Exception>(() => Run.Brush(name, text));
    }

    [Fact]
    public void MacroCallingItself_Throws()
    {
        string path = Path.Combine(Run.TempDir(), "macro.xml");
        File.WriteAllText(path, "<configuration><macro name=\"loop\"><apply name=\"連続空白の縮小\" /><apply name=\"loop\" /></macro></configuration>");
        BrushUtility utility = new BrushUtility();
        // Brushes are loaded before the macro file so that the names in it resolve. loop then
        // reaches itself, and the busy flag of MacroBrush throws.
        utility.LoadBrushes(Run.Menu);
        utility.LoadMacros(path);
        List<Line> lines = new List<Line> { new Line(0, "a  b;") };
        Assert.ThrowsAny<Exception>(() => utility.Brushes["loop"].Exec(lines, new Melnovan.CBrush.Environment()));
    }
}
