/*
 * A table of examples, grouped as in the menu, with at least one case for each standard brush.
 * Each brush is applied by name through Run.Brush, and the whole resulting text must match
 * exactly. A separate test runs a brush that leaves the text unchanged and only classifies the
 * comment position of each line.
 */
using Xunit;

// 各標準ブラシを CBrushMenu.xml の名前でかけ、説明どおりの結果になることを調べます
public class StandardBrushTests
{
    [Theory]
    // 改行
    [InlineData("括弧前後の改行", "if (a) { x = 1; y = 2; }\nint g() { return 0; }",
                "if (a)\n{\n    x = 1; y = 2;\n}\nint g()\n{\n    return 0;\n}")]
    [InlineData("括弧前後の改行(単純)", "int g() { return 0; }\nwhile (b) { c;\n}",
                "int g() { return 0; }\nwhile (b)\n{\n    c;\n}")]
    [InlineData("複雑な括弧の分割", "if (a) { x = 1; y = 2; }\nint g() { return 0; }",
                "if (a) {\n    x = 1; y = 2;\n}\nint g() {\n    return 0;\n}")]
    [InlineData("catch前の改行", "} catch (E e) {\n} finally {", "}\ncatch (E e) {\n}\nfinally {")]
    [InlineData("else前の改行", "if (a) { x; } else { y; }", "if (a) { x; }\nelse { y; }")]
    [InlineData("ラベル後の改行", "case 1: x = 1;\nstd::cout;", "case 1:\nx = 1;\nstd::cout;")]
    [InlineData("セミコロン後の改行", "a = 1; b = 2;\nfor (i = 0; i < n; i++) x;",
                "a = 1;\nb = 2;\nfor (i = 0; i < n; i++) x;")]
    [InlineData("折り返し行のコメント分離", "x = f(a, \\\n      b); // c\ny; // d",
                "x = f(a,\n      b);\n          // c\ny; // d")]
    // 結合
    [InlineData("括弧とelseの結合", "if (a) {\n}\nelse {\n}", "if (a) {\n} else {\n}")]
    [InlineData("左括弧を行末へ", "if (a)\n{\n    x;\n}", "if (a) {\n    x;\n}")]
    [InlineData("文の結合", "x = a + // c\n    b;\ny;", "x = a + /* c*/\n    b;\ny;")]
    [InlineData("括弧内の結合", "f(a, // x\n  b);", "f(a, /* x*/\n  b);")]
    [InlineData("括弧内の結合", "x; // c\n  y;\n);", "x; // c\n  y;\n);")]     // 対の無い「)」
    [InlineData("折り返しの展開", "x = a + \\\n    b;\n#define A \\\n  1", "x = a + b;\n#define A \\\n  1")]
    [InlineData("空行の整理", "a;\n\n\nb; {\n\nx;\n\n}\n", "a;\n\nb; {\nx;\n}")]
    // 空白
    [InlineData("論理演算子の空白", "if (a&&b||c) x = d&e;", "if (a && b || c) x = d&e;")]
    [InlineData("カンマの空白", "f(a ,b,c); g( ,a,,b);", "f(a, b, c); g( , a, , b);")]
    [InlineData("セミコロンの空白", "for (i=0 ;i<n;i++) x;", "for (i=0; i<n; i++) x;")]
    [InlineData("代入の空白", "x=1; y+=2; z<<=3; if (a==b && c<=d) x;", "x = 1; y += 2; z <<= 3; if (a==b && c<=d) x;")]
    [InlineData("ifの空白", "if(a) while(b) x;", "if (a) while (b) x;")]
    [InlineData("forの括弧内の空白", "for(i=0;i<n;i++) x;", "for( i=0;i<n;i++ ) x;")]
    [InlineData("丸括弧内の空白", "f(a); g();", "f( a ); g( );")]
    [InlineData("波括弧内の空白", "int a[] = {1, 2};", "int a[] = { 1, 2 };")]
    [InlineData("括弧内の空白除去", "f( a, b ); x[ 1 ]; for ( ; ; )", "f(a, b); x[1]; for ( ; ; )")]
    [InlineData("条件演算子の空白", "x=a?b:c; A::f();", "x=a ? b : c; A::f();")]
    [InlineData("連続空白の縮小", "int    x  =  1;", "int x = 1;")]
    // 字下げ
    [InlineData("字下げの統一", "int f() {\n x;\n        if (a) {\n  y;\n }\nlabel:\n  z;\n}",
                "int f() {\n    x;\n    if (a) {\n        y;\n    }\nlabel:\n    z;\n}")]
    [InlineData("ラベルの字下げ", "    case 1:\n    x;", "     case 1:\n    x;")]
    [InlineData("プリプロセッサの字下げ", "  #include <a.h>\n  x;", "#include <a.h>\n  x;")]
    [InlineData("行幅の調整", "    result = function_name(argument_number_one, argument_number_two, argument_number_three);",
                "    result = function_name(argument_number_one,\n        argument_number_two, argument_number_three);")]
    [InlineData("行幅の調整", "    ok = first_value_name < second_value_name && third_value_name > fourth_value_name_here;",
                "    ok = first_value_name < second_value_name\n        && third_value_name > fourth_value_name_here;")]
    [InlineData("代入の位置揃え", "a = 1;\nbbb = 2;\nif (x) y = 1;\nc = 1;\ndd = 2;", "a   = 1;\nbbb = 2;\nif (x) y = 1;\nc  = 1;\ndd = 2;")]
    // 文
    [InlineData("実行部の括弧付け", "if (a) x = f(1);\nif (b) break;\nfor (;;) if (c) d;",
                "if (a) { x = f(1); }\nif (b) break;\nfor (;;) if (c) d;")]
    [InlineData("実行部の括弧付け", "if (a) /* c */ x = f(1);", "if (a) /* c */ { x = f(1); }")]
    [InlineData("whileをforへ", "while (a) {\ndo x; while (b);", "for ( ; a; ) {\ndo x; while (b);")]
    [InlineData("returnの括弧除去", "return (a + b);", "return a + b;")]
    [InlineData("余分なカンマの除去", "int a[] = { 1, 2, };\nint b[] = {\n    1,\n};", "int a[] = { 1, 2 };\nint b[] = {\n    1\n};")]
    [InlineData("リテラルの小文字化", "x = 0xFF + 1.5E3 + .5E1 + ABC;", "x = 0xff + 1.5e3 + .5e1 + ABC;")]
    // コメント
    [InlineData("コメントの位置揃え", "a; // x\nbbbbbb; // y\n{\n    c; // z\n}", "a;      // x\nbbbbbb; // y\n{\n    c;  // z\n}")]
    [InlineData("ブロックコメントを行コメントへ", "x; /* c */\ny; /* a */ z;", "x; // c\ny; /* a */ z;")]
    [InlineData("コメント内の空白", "x;      //   a   b", "x;        // a b")]
    [InlineData("ブロックコメントの分割", "/* a\n * b\n */\nx;", "/* a*/\n/* b*/\n/* */\nx;")]
    [InlineData("空ブロックコメントの削除", "x; /**/ y; /* c */", "x;      y; /* c */")]
    [InlineData("空コメントの削除", "x; //\n//\ny;", "x;\n//\ny;")]
    [InlineData("半角カナを全角へ", "x; // ｶﾞｷﾞﾊﾟ ｱｲｳ", "x; // ガギパ アイウ")]
    [InlineData("全角英数字を半角へ", "x; // ＡＢＣ１ d", "x; // ABC1     d")]
    [InlineData("はみ出たコメントの移動", "x;                                                                    // long comment here",
                "x;                                                          // long comment here")]
    [InlineData("ブロックコメントの削除", "x; /* c */ y;\n/* a\n b */ z;", "x;  y;\nz;")]
    [InlineData("全コメントの削除", "x; // a\n/* b */ y;", "x;\ny;")]
    [InlineData("左出コメントの削除", "    x;\n// left\n    // alone\n    y;", "    x;\n    // alone\n    y;")]
    [InlineData("行コメントの削除", "x; // a\n// b\ny;", "x;\n\ny;")]
    [InlineData("区切りコメントの長さ揃え", "//********************************************************************************************",
                "//******************************************************************************")]
    public void Brush(string name, string text, string expected)
    {
        // The whole text is compared, so a stray space or line break fails the case.
        Assert.Equal(expected, Run.Brush(name, text));
    }

    [Fact]
    public void LocateComment_TellsRightLeftOutAndAloneComments()
    {
        // One comment of each kind: to the right of code, left out from the line's indent, and
        // alone at the indent.
        string text = "    x; // right\n  // left\n    // alone\n    y;";
        // The text comes back unchanged; the result lies only in each line's CommentPos compared
        // with its Indent.
        Assert.Equal(text, Run.Brush("コメントの分類", text));
        Assert.True(Run.Lines[0].CommentPos > Run.Lines[0].Indent);
        // A left-out comment starts before Indent, while a comment alone on its line starts
        // exactly at Indent.
        Assert.True(Run.Lines[1].CommentPos < Run.Lines[1].Indent);
        Assert.Equal(Run.Lines[2].Indent, Run.Lines[2].CommentPos);
    }
}
