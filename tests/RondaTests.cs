/*
 * Plays rounds of the Game scene. The tests cover the chosen song's clips, keys falling into lanes
 * by the chart, and a round played without misses that saves three stars and sends the score and
 * achievement. They also cover test mode scoring on its own and the multiplier rising on every
 * fourth hit. AbrirRonda saves the song index with its LB_ and ACH_ keys before loading Game.
 * Teclas lists keys by the KEY_ prefix, and Carril finds a key's exact x in Escenas.Carriles,
 * giving -1 when there is no match.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SonicBloom.Koreo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RondaTests {

	static Jugador AbrirRonda(int cancion){
		Jugador jugador = Juego.Abrir();
		PlayerPrefs.SetInt("Song", cancion);
		PlayerPrefs.SetString("Tabla", "LB_Song" + cancion);
		PlayerPrefs.SetString("Logro", "ACH_Song" + cancion);
		PlayerLoop.LoadScene("Game");
		return jugador;
	}

	static List<GameObject> Teclas(){
		return PlayerLoop.allObjects.Where(o => o.name.StartsWith("KEY_")).ToList();
	}

	static int Carril(GameObject tecla){
		return System.Array.IndexOf(Escenas.Carriles, tecla.transform.position.x);
	}

	/// <summary>Touches each lane while it is active and lifts when it is not, one frame a command.</summary>
	static void JugarHasta(Jugador jugador, float segundos){
		// Runs segundos × 30 steps, so 24 s gives 720. In each step every lane whose active state
		// differs from what is held gets a touch at its x and y 300, or a lift. Only a step with
		// no change waits 0.034 s. Touch ids equal lane numbers, and the lanes are skipped once
		// Game is no longer loaded.
		bool[] abajo = new bool[5];
		List<string> comandos = new List<string>();
		for(int f = 0; f < segundos * 30; f++){
			bool toco = false;
			for(int i = 0; i < 5 && Application.loadedLevelName == "Game"; i++){
				GameObject carril = GameObject.Find("Boton" + i);
				bool activo = carril != null && carril.GetComponent<BtnInfo>().Activo;
				if(activo != abajo[i]){
					abajo[i] = activo;
					toco = true;
					jugador.Comando(activo ? "touch " + i + " " + Escenas.Carriles[i] + " 300" : "lift " + i);
				}
			}
			if(!toco){
				jugador.Comando("wait 0.034");
			}
		}
	}

	[Fact]
	public void LaRondaCargaLaCancionElegida(){
		AbrirRonda(1);
		// One frame lets LoadLevelParameters assign song 1's clips before they are compared.
		PlayerLoop.Frame();
		LoadLevelParameters parametros = Juego.De<LoadLevelParameters>("LoadLevelParameters");
		Assert.Same(parametros.Canciones[1], Juego.De<AudioSource>("Musica").clip);
		Assert.Same(parametros.Koreo[1].clip, Juego.De<AudioSource>("MusicPlayer").clip);
	}

	[Fact]
	public void LasTeclasCaenSegunLaCarta(){
		Jugador jugador = AbrirRonda(0);
		// At 0.6 s only KEY_0 exists, transparent, and it falls 500 units by 1.6 s. KEY_1 takes
		// its lane's color in another lane. The Keys AudioSource is silent at 3.0 s and playing at
		// 3.2 s, KEY_4 is 240 tall with a matching collider at 3.7 s, and KEY_0 is gone by 4.1 s.
		jugador.Comando("wait 0.6");
		GameObject primera = Teclas().Single();
		Assert.Equal("KEY_0", primera.name);
		Assert.Equal(new Color(0, 0, 0, 0), primera.GetComponent<Image>().color);
		float y = primera.transform.position.y;
		jugador.Comando("wait 1");
		Assert.Equal(y - 500, primera.transform.position.y, 1);
		GameObject segunda = Teclas().Single(t => t.name == "KEY_1");
		Assert.Equal(Juego.De<Generador>("Keys").Colores[Carril(segunda)], segunda.GetComponent<Image>().color);
		Assert.NotEqual(Carril(primera), Carril(segunda));
		AudioSource propio = Juego.De<AudioSource>("Keys");
		jugador.Comando("wait 1.4");
		Assert.False(propio.isPlaying);
		jugador.Comando("wait 0.2");
		Assert.True(propio.isPlaying);
		jugador.Comando("wait 0.5");
		GameObject larga = Teclas().Single(t => t.name == "KEY_4");
		Assert.Equal(240f, ((RectTransform)larga.transform).sizeDelta.y);
		Assert.Equal(240f, larga.GetComponent<BoxCollider2D>().size.y);
		jugador.Comando("wait 0.4");
		Assert.Null(GameObject.Find("KEY_0"));
	}

	[Fact]
	public void SinCarrilLibreElEventoNoDaTecla(){
		Jugador jugador = AbrirRonda(0);
		List<KoreographyEvent> eventos = Juego.De<LoadLevelParameters>("LoadLevelParameters").Koreo[0].events;
		for(int i = 0; i < 6; i++){
			// Six extra events at the same sample ask for more keys than there are lanes. The
			// command runs on a task with a 5 s limit, so a hang fails the test, and the keys must
			// occupy all five lanes.
			eventos.Insert(0, new KoreographyEvent { eventID = "MusicShots", startSample = 4410, value = 2 });
		}
		Assert.True(Task.Run(() => jugador.Comando("wait 0.2")).Wait(5000));
		Assert.Equal(5, Teclas().Select(Carril).Distinct().Count());
	}

	[Fact]
	public void TocarUnCarrilActivoPuntua(){
		Jugador jugador = AbrirRonda(0);
		AudioSource musica = Juego.De<AudioSource>("Musica");
		// Waits frame by frame until a lane is active. The music is then expected silent 0.2 s
		// later and playing 0.067 s after that.
		while(!PlayerLoop.allObjects.Any(o => o.tag == "Botones" && o.GetComponent<BtnInfo>().Activo)){
			jugador.Comando("wait 0.034");
		}
		jugador.Comando("wait 0.2");
		Assert.False(musica.isPlaying);
		jugador.Comando("wait 0.067");
		Assert.True(musica.isPlaying);

		GameObject tecla = null;
		while(tecla == null){
			jugador.Comando("wait 0.034");
			// KEY_0 is skipped, and the first other key below y 420 must be over an active lane.
			tecla = Teclas().FirstOrDefault(t => t.name != "KEY_0" && t.transform.position.y < 420);
		}
		int i = Carril(tecla);
		BtnInfo carril = GameObject.Find("Boton" + i).GetComponent<BtnInfo>();
		Assert.True(carril.Activo);
		// A touch colors the lane, plays its particles and scores 4, and one more frame brings 8.
		// On lift Score shows 8 and the lane returns to Apagado.
		jugador.Comando("touch 0 " + Escenas.Carriles[i] + " 300");
		Assert.Equal(carril.Coloreado, carril.GetComponent<Image>().color);
		Assert.True(carril.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(4, carril.ScoreBtn);
		jugador.Comando("wait 0.034");
		Assert.Equal(8, carril.ScoreBtn);
		jugador.Comando("lift 0");
		Assert.Equal("Score: 8", Juego.De<Text>("Score").text);
		Assert.Equal(Escenas.Apagado, carril.GetComponent<Image>().color);
		// Barra's width over 1000 should match the played fraction of the clip. For example, 250
		// wide at 30 s of a 120 s clip gives 0.25 × 120 / 30 = 1.
		Assert.Equal(1f, ((RectTransform)GameObject.Find("Barra").transform).sizeDelta.x / 1000 * musica.clip.length / musica.time, 1);
	}

	[Fact]
	public void AlFinalLaEstrellaSeGuardaYElPuntajeSeEnvia(){
		Jugador jugador = AbrirRonda(0);
		// JugarHasta is a method rather than a list of commands, so its output is redirected by
		// hand and restored in finally.
		System.IO.StringWriter consola = new System.IO.StringWriter();
		System.IO.TextWriter antes = System.Console.Out;
		System.Console.SetOut(consola);
		try{
			JugarHasta(jugador, 24);
		}finally{
			System.Console.SetOut(antes);
		}
		// No vibration means no miss in 24 s. Layer1 is gone at 5.1 s and Layer4 at 7.1 s, and by
		// 10.1 s three stars are set, the rating 3 is saved and the score is submitted. ScoreFinal
		// pads to eight digits, so 1234 shows as Score: 00001234.
		Assert.DoesNotContain("[vibrate]", consola.ToString());
		jugador.Comando("wait 5.1");
		Assert.Null(GameObject.Find("Layer1"));
		Assert.NotNull(GameObject.Find("Layer4"));
		jugador.Comando("wait 2");
		Assert.Null(GameObject.Find("Layer4"));
		jugador.Comando("wait 3");
		foreach(string estrella in new[]{"Estrella1", "Estrella2", "Estrella3"}){
			Assert.Equal(Juego.De<SistemaPuntuacion>("SistemaPuntuacion").ColorEstrellas, Juego.De<Image>(estrella).color);
		}
		Assert.Equal(3, ZDatabase.ReadEncInt("LB_Song0", 0));
		Assert.Contains("ACH_Song0", UM_GameServiceManager.Instance.unlockedAchievements);
		int puntaje = Juego.De<SistemaPuntuacion>("SistemaPuntuacion").ScoreUsuario;
		Assert.True(puntaje > 0);
		Assert.Equal(puntaje, UM_GameServiceManager.Instance.submittedScores["LB_Song0"]);
		jugador.Comando("wait 2");
		Assert.Equal("Score: " + puntaje.ToString("D8"), Juego.De<Text>("ScoreFinal").text);

		PlayerLoop.LoadScene("Menu");
		jugador.Comando("wait 0.1");
		Assert.Equal(Juego.De<CoverAnimation>("Cover0").ColorAlbum, Juego.De<Image>("Star3").color);
	}

	[Fact]
	public void EnModoPruebaLasTeclasPuntuanSolas(){
		Jugador jugador = AbrirRonda(0);
		SistemaPuntuacion sistema = Juego.De<SistemaPuntuacion>("SistemaPuntuacion");
		// With the test and debug flags set, ScoreTotal rises while ScoreUsuario stays 0, and at
		// 35.6 s the final text shows ScoreTotal.
		sistema.test = true;
		sistema.Botones.ForEach(b => b.debug = true);
		Juego.De<Touch>("Touch").debug = true;
		jugador.Comando("wait 3.6");
		Assert.Contains(sistema.Botones, b => b.GetComponent<Image>().color != Escenas.Apagado);
		Assert.True(sistema.ScoreTotal > 0);
		Assert.Equal(0, sistema.ScoreUsuario);
		Assert.NotEqual("Score: 0", Juego.De<Text>("Score").text);
		jugador.Comando("wait 32");
		Assert.Equal("Score: " + sistema.ScoreTotal.ToString("D8"), Juego.De<Text>("ScoreFinal").text);
		Assert.Equal(sistema.ColorEstrellas, Juego.De<Image>("Estrella1").color);
		Assert.Equal(sistema.ColorEstrellas, Juego.De<Image>("Estrella3").color);
	}

	[Fact]
	public void ElMultiplicadorSubeCadaDadorAciertos(){
		Jugador jugador = AbrirRonda(0);
		SistemaPuntuacion sistema = Juego.De<SistemaPuntuacion>("SistemaPuntuacion");
		Text texto = Juego.De<Text>("Multiplicador");
		// Three hits leave X1 and the fourth gives X2 with a scale punch that settles to 1 within
		// 1.1 s. Misses through Multiplicar(false) keep X2, and SumarPuntos(false) at X2 leaves
		// ScoreTotal at 2. The reset returns X1 and four more hits give 2 again.
		for(int i = 0; i < 3; i++){
			sistema.Multiplicar(true);
		}
		Assert.Equal("X1", texto.text);
		sistema.Multiplicar(true);
		Assert.Equal(2, sistema.MultiplicadorUsuario);
		Assert.Equal("X2", texto.text);
		jugador.Comando("wait 0.1");
		Assert.NotEqual(1f, texto.transform.localScale.x);
		jugador.Comando("wait 1");
		Assert.Equal(1f, texto.transform.localScale.x);
		for(int i = 0; i < 4; i++){
			sistema.Multiplicar(false);
		}
		Assert.Equal("X2", texto.text);
		sistema.SumarPuntos(false);
		Assert.Equal(2, sistema.ScoreTotal);
		sistema.ReiniciarMultiplicador();
		Assert.Equal("X1", texto.text);
		for(int i = 0; i < 4; i++){
			sistema.Multiplicar(true);
		}
		Assert.Equal(2, sistema.MultiplicadorUsuario);
	}
}
