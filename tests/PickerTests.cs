/*
 * Checks the song picker in the Menu scene. Dragging resizes, fades and switches the cover
 * previews, and the centred cover saves its song, leaderboard, achievement and unlock values. The
 * start button takes the album color, or grey when the song is locked, Next loads a round, and
 * saved ratings color the stars. Gris is the translucent white expected on locked or unearned
 * elements.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PickerTests {

	static readonly Color Gris = new Color(1, 1, 1, 0.196f);

	[Fact]
	public void LasPortadasSiguenAlArrastreYPublicanSuCancion(){
		Jugador jugador = Juego.Abrir("Menu");
		jugador.Comando("wait 0.1");
		AudioSource preview0 = Juego.De<AudioSource>("Cover0");
		Assert.True(preview0.isPlaying);
		// Cover0's preview is expected to play from about 80 s into its clip.
		Assert.InRange(preview0.time, 80f, 80.2f);
		Assert.Equal("Artista Uno", Juego.De<Text>("Artista").text);

		// A small drag keeps Cover0 selected but shrinks it to 690 wide with its preview at 0.4
		// volume. After the larger drag the content rests at -60 and Cover1 takes over.
		jugador.Comando("drag -20");
		Assert.Equal(690f, ((RectTransform)GameObject.Find("Cover0").transform).sizeDelta.x);
		Assert.Equal(0.4f, preview0.volume, 3);
		Assert.True(preview0.isPlaying);

		jugador.Comando("drag -100");
		Assert.Equal(-60f, GameObject.Find("Content").transform.localPosition.x);
		Assert.False(preview0.isPlaying);
		Assert.Equal(600f, ((RectTransform)GameObject.Find("Cover0").transform).sizeDelta.x);
		Assert.True(Juego.De<AudioSource>("Cover1").isPlaying);
		Assert.Equal("Artista Dos", Juego.De<Text>("Artista").text);
		SongSelector selector = Juego.De<SongSelector>("UI");
		// The selected cover publishes its profile id, its audio and its album color, and saves
		// its song index with the matching LB_ and ACH_ keys.
		Assert.Equal("100001", selector.FBID);
		Assert.Same(Juego.De<AudioSource>("Cover1"), selector.Musica);
		Assert.Equal(Juego.De<CoverAnimation>("Cover1").ColorAlbum, Juego.De<Image>("StartBtn").color);
		Assert.Equal(1, PlayerPrefs.GetInt("Song"));
		Assert.Equal("LB_Song1", PlayerPrefs.GetString("Tabla"));
		Assert.Equal("ACH_Song1", PlayerPrefs.GetString("Logro"));
		Assert.Equal(1, PlayerPrefs.GetInt("Desbloqueado"));

		// A locked cover greys the start button and clears Desbloqueado but keeps Song at 1. Next
		// then leaves Menu loaded, and the profile link uses the locked cover's id.
		jugador.Comando("drag -60");
		Assert.Equal(Gris, Juego.De<Image>("StartBtn").color);
		Assert.Equal(0, PlayerPrefs.GetInt("Desbloqueado"));
		Assert.Equal(1, PlayerPrefs.GetInt("Song"));
		jugador.Comando("click Next");
		jugador.Comando("wait 1.5");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Contains("[open URL] fb://profile/100002", Juego.Salida(jugador, "click Faceook"));
	}

	[Fact]
	public void UnaPrimeraCancionSinDesbloqueoTambienSePublica(){
		Jugador jugador = Juego.Abrir("Menu");
		jugador.Comando("wait 0.1");
		CoverAnimation bloqueada = Juego.De<CoverAnimation>("Cover2");
		// Cover2 is locked, yet a copy marked FirstSong at x 1 is expected to publish song 2 and
		// its color.
		bloqueada.FirstSong = true;
		Object.Instantiate(bloqueada).transform.position = new Vector3(1, 0, 0);
		jugador.Comando("wait 0.1");
		Assert.Equal(2, PlayerPrefs.GetInt("Song"));
		Assert.Equal("LB_Song2", PlayerPrefs.GetString("Tabla"));
		Assert.Equal(bloqueada.ColorAlbum, Juego.De<Image>("StartBtn").color);
	}

	[Fact]
	public void NextAbreLaRondaDeUnaCancionJugable(){
		Jugador jugador = Juego.Abrir("Menu");
		jugador.Comando("wait 0.1");
		jugador.Comando("click Next");
		SongSelector selector = Juego.De<SongSelector>("UI");
		// Next plays Sonidos[1], shows the loader, fades the music below 0.7 by 0.5 s and loads
		// Game by 1 s.
		Assert.Same(selector.Sonidos[1], selector.GetComponent<AudioSource>().clip);
		Assert.True(selector.Loader.activeSelf);
		jugador.Comando("wait 0.5");
		Assert.True(selector.Musica.volume < 0.7f);
		jugador.Comando("wait 0.5");
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void LasEstrellasMuestranLoGuardado(){
		Juego.Abrir();
		Jugador jugador = new Jugador();
		PlayerLoop.LoadScene("Menu");
		// With nothing saved the stars are grey. Once LB_Song0 holds 3, Cover0's album color tints
		// HomeBtn, StartText and the stars.
		PlayerLoop.Frame();
		Assert.Equal(Gris, Juego.De<Image>("Star1").color);
		Assert.Equal(Gris, Juego.De<Image>("Star3").color);

		ZDatabase.WriteEnc("LB_Song0", 3);
		PlayerLoop.LoadScene("Menu");
		jugador.Comando("wait 0.1");
		Color album = Juego.De<CoverAnimation>("Cover0").ColorAlbum;
		Assert.Equal(album, Juego.De<Image>("HomeBtn").color);
		Assert.Equal(album, Juego.De<Text>("StartText").color);
		Assert.Equal(album, Juego.De<Image>("Star1").color);
		Assert.Equal(album, Juego.De<Image>("Star3").color);
	}
}
