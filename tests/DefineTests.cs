/*
 * Checks EquipCalculate against one table row fed through XmlData.GetXmlTextReader. The lambda
 * ignores the name it is given, so _EQUIP_.Reader parses this inline XML.
 */
using System.IO;
using System.Xml;
using DEFINE;
using GameDataReader;
using SYRIVO.Network.Protocols;
using Xunit;

public class DefineTests
{
	[Fact]
	public void EquipCalculateScalesTheTableStatsByLevelAboveTheBase()
	{
		XmlData.GetXmlTextReader = f => new XmlTextReader(new StringReader("<root><equip id=\"2301\" seat=\"3\" base_lv=\"2\""
			+ " atk=\"50\" def=\"40\" hp=\"300\" move_speed=\"10\" critical_prob=\"5\" critical_damage=\"20\"/></root>"));
		_EQUIP_.Reader("equip");

		var atBase = new EquipCalculate(new DB_EQUIP_DATA() { uXID = 2301, nLv = 2 });
		Assert.Equal(50, atBase.nAtk);
		Assert.Equal(425, atBase.nAllPoint);
		Assert.Equal(425, new EquipCalculate(_EQUIP_.GetData(2301)).nAllPoint);

		// Each stat gains 10 % per level above base_lv. Two levels give 50→60, 40→48, 300→360,
		// 10→12, 5→6 and 20→24. nAllPoint sums them: 425 at base, 510 here.
		var twoAbove = new EquipCalculate(new DB_EQUIP_DATA() { uXID = 2301, nLv = 4 });
		Assert.Equal(60, twoAbove.nAtk);
		Assert.Equal(48, twoAbove.nDef);
		Assert.Equal(360, twoAbove.nHp);
		Assert.Equal(12, twoAbove.nMoveSpeed);
		Assert.Equal(6, twoAbove.nCriticalProb);
		Assert.Equal(24, twoAbove.nCriticalDamagePoint);
		Assert.Equal(510, twoAbove.nAllPoint);
	}
}
