/*
 * Feeds inline XML strings to the GameDataReader table readers by replacing the static
 * XmlData.GetXmlTextReader hook. It then checks the parsed open-box rows and the FuncClass word
 * checks that rely on the filter and reserved tables. The hook stays replaced after each test.
 */
using System.IO;
using System.Xml;
using GameDataReader;
using Xunit;

public class TableTests
{
	static void ReadOpenBox(string xml)
	{
		// The hook ignores the requested file name and always returns this string.
		XmlData.GetXmlTextReader = f => new XmlTextReader(new StringReader(xml));
		_OPENBOX_.Reader("openbox");
	}

	[Fact]
	public void ReaderKeysRowsByIdFillsDefaultsStopsLoopsAndReplacesOnRereading()
	{
		// Row 7 lists entries 1, 2 and 4; row 8 has only id and box_type.
		ReadOpenBox("<root><openbox id=\"7\" box_type=\"2\" open_num_max=\"5\" open_num_min=\"1\" type1=\"1\" id1=\"101\" prob1=\"10\" type2=\"2\" id2=\"0\" num2=\"300\" prob2=\"5\" type4=\"1\" id4=\"9\"/>"
			+ "<openbox id=\"8\" box_type=\"1\"/></root>");

		var box = _OPENBOX_.GetData(7);
		Assert.Equal(7u, box.id);
		Assert.Equal(2, box.BoxList.Count);              // the loop stops at the empty type3
		Assert.Equal(1, box.BoxList[0].m_nNum);          // num defaults to 1
		Assert.Equal(300, box.BoxList[1].m_nNum);
		Assert.Equal(2, box.nOpenNum_Max);               // NOT_REPEAT clamps to the entries held
		Assert.NotNull(_OPENBOX_.GetData(8));

		// A second read replaces the whole table, so row 7 is gone.
		ReadOpenBox("<root><openbox id=\"9\" box_type=\"1\"/></root>");
		Assert.Null(_OPENBOX_.GetData(7));
		Assert.NotNull(_OPENBOX_.GetData(9));
	}

	[Fact]
	public void WordChecksAcceptAndRefuseAsTheAccountAndNameChecksExpect()
	{
		// The hook picks the XML by the requested file name, so each reader gets its own one-row
		// table.
		XmlData.GetXmlTextReader = f => new XmlTextReader(new StringReader(f == "filterdata"
			? "<root><filterdata id=\"1\" text=\"damn\"/></root>" : "<root><reserveddata id=\"1\" text=\"admin\"/></root>"));
		_FILTERDATA_.Reader("filterdata");
		_RESERVEDDATA_.Reader("reserveddata");

		// Matching ignores case and finds the word inside a longer string.
		Assert.True(FuncClass.IsFilterWord("xxDAMNxx"));
		Assert.False(FuncClass.IsFilterWord("player01"));
		Assert.True(FuncClass.IsReservedWord("Admin123"));
		Assert.True(FuncClass.IsWrapWord("a\nb"));
		Assert.False(FuncClass.IsWrapWord("ab"));
		Assert.True(FuncClass.IsSpecialWord("a'b"));
		Assert.True(FuncClass.IsSpecialWord("a b"));
		// Letters, digits, underscore, hyphen and dot do not count as special.
		Assert.False(FuncClass.IsSpecialWord("fb_token-1.2"));
		Assert.False(FuncClass.NotEngOrNumMix("abc12345"));
		Assert.True(FuncClass.NotEngOrNumMix("abcdefgh"));
		Assert.True(FuncClass.NotEngOrNumMix("12345678"));
		// The underscore means this is not a pure letter-and-digit mix, so the check returns true.
		Assert.True(FuncClass.NotEngOrNumMix("abc_1234"));
		Assert.False(FuncClass.NotEngOrNum("Abc9"));
		Assert.True(FuncClass.NotEngOrNum("戰"));
		Assert.False(FuncClass.NotEngOrNumOrChinese("戰士Abc9"));
		Assert.True(FuncClass.NotEngOrNumOrChinese("戰士_"));
	}
}
