/*
 * Drives the startup splash and the Home menu through a player: each test issues timed waits and
 * clicks, then checks the loaded scene, the printed output, the music volume and the menu panels.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArranqueTests {

	[Fact]
	public void ElSplashReproduceElVideoConectaYAbreHome(){
		// DeleteAll makes SController the only saved value, and the splash is expected to reset it
		// to 0 before any video plays.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("SController", 1);
		Jugador jugador = new Jugador();
		Assert.DoesNotContain("[movie]", Juego.Salida(jugador, "wait 4.9"));
		Assert.Equal(0, PlayerPrefs.GetInt("SController", 1));
		// The waits add up: nothing plays by 4.9 s, the video starts by 5.1 s, the game service
		// connects by 6.1 s, Splash is still loaded at 7.9 s and Home is loaded at 8.1 s.
		Assert.Contains("[movie] splash.mp4", Juego.Salida(jugador, "wait 0.2"));
		Assert.Contains("[game service] connected", Juego.Salida(jugador, "wait 1"));
		jugador.Comando("wait 1.8");
		Assert.Equal("Splash", Application.loadedLevelName);
		jugador.Comando("wait 0.2");
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void ElMenuAbreAjustesYCambiaDeEscena(){
		Jugador jugador = Juego.Abrir("Home");
		Menu menu = Juego.De<Menu>("Menu");
		AudioSource musica = Juego.De<AudioSource>("Musica");
		jugador.Comando("wait 0.1");
		// The music is expected to start almost silent and reach full volume within 3.4 s of
		// opening Home.
		Assert.True(musica.volume < 0.05f);
		jugador.Comando("wait 3.3");
		Assert.Equal(1f, musica.volume);

		jugador.Comando("click GoAjustes");
		Assert.True(menu.Ajustes.activeSelf);
		// Opening the settings plays Sonidos[1] and closing them plays Sonidos[3], both through
		// the menu's own AudioSource.
		Assert.Same(menu.Sonidos[1], menu.GetComponent<AudioSource>().clip);
		Assert.True(menu.GetComponent<AudioSource>().isPlaying);
		jugador.Comando("click CerrarAjustes");
		Assert.False(menu.Ajustes.activeSelf);
		Assert.Same(menu.Sonidos[3], menu.GetComponent<AudioSource>().clip);

		jugador.Comando("click GoSongs");
		Assert.True(menu.Loader.activeSelf);
		jugador.Comando("wait 1");
		Assert.True(musica.volume < 1);
		jugador.Comando("wait 1");
		// GoSongs shows the loader and fades the music, and the Menu scene is loaded 2 s later.
		Assert.Equal("Menu", Application.loadedLevelName);

		jugador.Comando("click GoHome");
		jugador.Comando("wait 2");
		Assert.Equal("Home", Application.loadedLevelName);
		GameObject antes = GameObject.Find("Menu");
		jugador.Comando("click RestartLevel");
		jugador.Comando("wait 2");
		Assert.Equal("Home", Application.loadedLevelName);
		// RestartLevel reloads Home, so the Menu object found afterwards must be a different
		// instance.
		Assert.NotSame(antes, GameObject.Find("Menu"));
	}
}
