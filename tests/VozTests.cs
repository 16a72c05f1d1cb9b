/*
 * Checks voice control of the lanes. With SController on, Game plays PitchTracker's AudioSource,
 * and a tone set in Microphone.toneFrequency is expected to press a fixed pattern of lanes.
 * Carriles sets the tone, waits 0.2 s and reads the tracker's lane flags as 1s and 0s, lane 0
 * first.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VozTests {

	static Jugador AbrirConVoz(){
		Jugador jugador = Juego.Abrir();
		PlayerPrefs.SetInt("SController", 1);
		PlayerLoop.LoadScene("Game");
		// The microphone's first samples come a frame after it starts; the frames go on meanwhile.
		Assert.True(Task.Run(() => jugador.Comando("wait 0.1")).Wait(5000));
		Assert.True(Juego.De<AudioSource>("PitchTracker").isPlaying);
		return jugador;
	}

	static string Carriles(Jugador jugador, float tono){
		Microphone.toneFrequency = tono;
		jugador.Comando("wait 0.2");
		return string.Concat(Juego.De<PitchTracker>("PitchTracker").Botones.Select(b => b ? "1" : "0"));
	}

	[Fact]
	public void UnTonoPresionaSuCarril(){
		Jugador jugador = AbrirConVoz();
		// 600 presses only lane 2, and 0 releases every lane.
		Assert.Equal("00100", Carriles(jugador, 600));
		Assert.Equal("00000", Carriles(jugador, 0));
	}

	[Fact]
	public void CadaTipoDeTonoPresionaSusCarriles(){
		Jugador jugador = AbrirConVoz();
		Assert.Equal("00001", Carriles(jugador, 710));
		// Each higher tone presses a larger set of lanes up to 2010, which presses all five, while
		// 2100 presses none.
		Assert.Equal("10010", Carriles(jugador, 860));
		Assert.Equal("11100", Carriles(jugador, 1260));
		Assert.Equal("11110", Carriles(jugador, 1760));
		Assert.Equal("11111", Carriles(jugador, 2010));
		Assert.Equal("00000", Carriles(jugador, 2100));
		Assert.Equal("00000", Carriles(jugador, 0));
	}

	[Fact]
	public void LaVozJuegaLosCarriles(){
		Jugador jugador = AbrirConVoz();
		// In voice mode a touch with no key does not count as a miss, so nothing vibrates.
		Assert.DoesNotContain("[vibrate]", Juego.Salida(jugador, "touch 0 140 300", "lift 0"));
		GameObject tecla = null;
		while(tecla == null){
			jugador.Comando("wait 0.034");
			tecla = PlayerLoop.allObjects.FirstOrDefault(t => t.name.StartsWith("KEY_") && t.name != "KEY_0" && t.transform.position.y < 400);
		}
		int i = System.Array.IndexOf(Escenas.Carriles, tecla.transform.position.x);
		BtnInfo carril = GameObject.Find("Boton" + i).GetComponent<BtnInfo>();
		// 510 + 50 × lane aims at one lane, for example 610 for lane 2. The lane lights, is marked
		// hit and scores at least 4, then gains 4 per frame until tone 0 turns it off.
		Microphone.toneFrequency = 510 + 50 * i;
		jugador.Comando("wait 0.1");
		Assert.Equal(carril.Coloreado, carril.GetComponent<Image>().color);
		Assert.True(carril.Acertado);
		int puntos = carril.ScoreBtn;
		Assert.True(puntos >= 4);
		jugador.Comando("wait 0.034");
		Assert.Equal(puntos + 4, carril.ScoreBtn);
		Microphone.toneFrequency = 0;
		jugador.Comando("wait 0.1");
		Assert.Equal(Escenas.Apagado, carril.GetComponent<Image>().color);
	}
}
