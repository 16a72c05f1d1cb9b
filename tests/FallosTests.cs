/*
 * Covers misses during a round: the multiplier reset with the camera shake and vibration, game
 * over on the fourth miss with its slow-down, the Lento and Normal speed buttons, and the ad
 * counter that decides when ads and the no-ads dialog appear. AbrirRonda starts from a cleared
 * state, loads Game and runs 0.1 s so the round is running before the test touches anything.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CinematicEffects;
using Xunit;

public class FallosTests {

	static Jugador AbrirRonda(){
		Jugador jugador = Juego.Abrir();
		PlayerLoop.LoadScene("Game");
		jugador.Comando("wait 0.1");
		return jugador;
	}

	[Fact]
	public void UnFalloReiniciaElMultiplicadorYSacudeLaCamara(){
		Jugador jugador = AbrirRonda();
		SistemaPuntuacion sistema = Juego.De<SistemaPuntuacion>("SistemaPuntuacion");
		sistema.MultiplicadorUsuario = 3;
		LensAberrations lente = Juego.De<LensAberrations>("Main Camera");
		// A touch at x 140 with no key there counts as a miss: it prints a vibration, drops the
		// multiplier from 3 to 1 and sets chromatic aberration to 30, which turns to -30 on lift
		// and settles at -1 after 0.3 s.
		Assert.Contains("[vibrate]", Juego.Salida(jugador, "touch 0 140 300"));
		Assert.Equal(1, sistema.MultiplicadorUsuario);
		Assert.Equal("X1", Juego.De<Text>("Multiplicador").text);
		Assert.Equal(30f, lente.chromaticAberration.amount);
		jugador.Comando("lift 0");
		Assert.Equal(-30f, lente.chromaticAberration.amount);
		jugador.Comando("wait 0.3");
		Assert.Equal(-1f, lente.chromaticAberration.amount);

		// With no further touches, 4 s of waiting is still expected to print a vibration.
		Assert.Contains("[vibrate]", Juego.Salida(jugador, "wait 4"));
	}

	[Fact]
	public void ElCuartoFalloTerminaLaPartida(){
		Jugador jugador = AbrirRonda();
		// Four touch-and-lift misses end the round. Key generation and touch input stop, and by
		// 0.5 s the music pitch and the time scale are both in 0.6 to 0.7. By 1.7 s the music has
		// stopped, GameOver exists, the time scale is back to 1 and every key has speed 0.
		for(int i = 0; i < 4; i++){
			jugador.Comando("touch 0 140 300");
			jugador.Comando("lift 0");
		}
		Assert.False(Juego.De<Generador>("Keys").enabled);
		Assert.False(Juego.De<Touch>("Touch").enabled);
		AudioSource fondo = Juego.De<AudioSource>("MusicPlayer");
		jugador.Comando("wait 0.5");
		Assert.InRange(fondo.pitch, 0.6f, 0.7f);
		Assert.InRange(Time.timeScale, 0.6f, 0.7f);
		Assert.True(fondo.isPlaying);
		jugador.Comando("wait 1.2");
		Assert.False(fondo.isPlaying);
		Assert.NotNull(GameObject.Find("GameOver"));
		Assert.Equal(1f, Time.timeScale);
		Assert.All(PlayerLoop.allObjects.Where(o => o.name.StartsWith("KEY_")), t => Assert.Equal(0f, t.GetComponent<Key>().Speed));
		// One finished round leaves ADS at 1, and clicking ReiniciarMultiplicador after game over
		// must not count as a miss.
		Assert.Equal(1, ZDatabase.ReadEncInt("ADS", 0));
		Assert.DoesNotContain("[vibrate]", Juego.Salida(jugador, "click ReiniciarMultiplicador"));
	}

	[Fact]
	public void LentoYNormalCambianLaVelocidad(){
		Jugador jugador = AbrirRonda();
		jugador.Comando("click Lento");
		Assert.Equal(0.7f, Juego.De<AudioSource>("MusicPlayer").pitch);
		Assert.Equal(0.7f, Juego.De<AudioSource>("Musica").pitch);
		Assert.Equal(0.7f, Time.timeScale);
		jugador.Comando("wait 1");
		// The key's speed is set to 0 by hand, which shows that Normal resets keys already falling
		// to 500.
		Key tecla = PlayerLoop.allObjects.First(o => o.name == "KEY_0").GetComponent<Key>();
		tecla.Speed = 0;
		jugador.Comando("click Normal");
		Assert.Equal(1f, Juego.De<AudioSource>("MusicPlayer").pitch);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(500f, tecla.Speed);
	}

	[Fact]
	public void LosAnunciosSiguenLasRondas(){
		Jugador jugador = AbrirRonda();
		AdsController anuncios = Juego.De<AdsController>("Ads");
		// Index 0 is left unused so that rondas[i] holds the output of the i-th click.
		string[] rondas = new string[6];
		for(int i = 1; i <= 5; i++){
			rondas[i] = Juego.Salida(jugador, "click Anuncio");
		}
		// Clicks 1, 2 and 4 print nothing, click 3 shows an interstitial and click 5 shows the
		// no-ads dialog, leaving ADS at 0.
		Assert.Equal("", rondas[1] + rondas[2] + rondas[4]);
		Assert.Contains("[ad] interstitial shown", rondas[3]);
		Assert.Contains("[dialog] NO MORE ADS", rondas[5]);
		Assert.Equal(0, ZDatabase.ReadEncInt("ADS", -1));
		// Accepting the dialog plays a video and sets ADSTemporal to 15. Five more clicks then
		// print nothing, leave ADSTemporal at 11 and keep ADS at 0.
		Assert.Contains("[ad] video shown", Juego.Salida(jugador, "answer yes"));
		Assert.Equal(15, ZDatabase.ReadEncInt("ADSTemporal", 0));
		for(int i = 1; i <= 5; i++){
			Assert.Equal("", Juego.Salida(jugador, "click Anuncio"));
		}
		Assert.Equal(11, ZDatabase.ReadEncInt("ADSTemporal", 0));
		Assert.Equal(0, ZDatabase.ReadEncInt("ADS", -1));

		// The Spanish UI culture should make the dialog text localized, and finally restores the
		// old culture for later tests. With the interstitial set to fail and ADS at 2, the next
		// click is expected to go straight to the dialog.
		CultureInfo cultura = CultureInfo.CurrentUICulture;
		try{
			CultureInfo.CurrentUICulture = new CultureInfo("es-ES");
			UM_AdManager.interstitialLoadFails = true;
			ZDatabase.WriteEnc("ADSTemporal", 0);
			ZDatabase.WriteEnc("ADS", 2);
			PlayerLoop.LoadScene("Game");
			Assert.Contains("[dialog] NO MAS PUBLICIDAD", Juego.Salida(jugador, "click Anuncio"));
		}finally{
			CultureInfo.CurrentUICulture = cultura;
		}

		// Once the tip product is marked purchased, a click shows nothing but still moves ADS from
		// 2 to 3.
		UM_InAppPurchaseManager.Client.MarkPurchased("pay.tip");
		ZDatabase.WriteEnc("ADS", 2);
		Assert.Equal("", Juego.Salida(jugador, "click Anuncio"));
		Assert.Equal(3, ZDatabase.ReadEncInt("ADS", 0));
	}
}
