/*
 * Checks ZDatabase's encrypted storage in PlayerPrefs. Values written with WriteEnc read back
 * unchanged while the raw stored strings do not show them, an int 1 reads as true, and keys never
 * written return the default passed in.
 */
using UnityEngine;
using Xunit;

public class ZDatabaseTests {

	[Fact]
	public void LoEscritoSeLeeCifrado(){
		PlayerPrefs.DeleteAll();
		ZDatabase.WriteEnc("Diamonds", 42);
		ZDatabase.WriteEnc("FechaDiamantes", "2026-12-14 10:00");
		Assert.Equal(42, ZDatabase.ReadEncInt("Diamonds", 0));
		Assert.Equal("2026-12-14 10:00", ZDatabase.ReadEncString("FechaDiamantes"));
		Assert.NotEqual("42", PlayerPrefs.GetString("Diamonds"));
		Assert.DoesNotContain("10:00", PlayerPrefs.GetString("FechaDiamantes"));
		ZDatabase.WriteEnc("SController", 1);
		Assert.True(ZDatabase.ReadEncBool("SController", false));
	}

	[Fact]
	public void UnaClaveNuncaEscritaDaElDefecto(){
		PlayerPrefs.DeleteAll();
		Assert.Equal(5, ZDatabase.ReadEncInt("ADS", 5));
		Assert.Equal("", ZDatabase.ReadEncString("FechaDiamantes"));
		Assert.True(ZDatabase.ReadEncBool("SController", true));
	}
}
