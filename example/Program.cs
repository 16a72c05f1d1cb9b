using System;
using System.Threading;

/// <summary>
/// The start: plays the engine's part. It builds the scenes, opens "Splash" and reads the player's
/// commands, one a line, until quit or the end of input. "timeapi PORT" instead runs the online
/// clock's replacement on this machine.
/// </summary>
public static class Program {

	public static void Main(string[] args){
		if(args.Length == 2 && args[0] == "timeapi"){
			TimeApiServer.Start(int.Parse(args[1]));
			Console.WriteLine("online clock on 127.0.0.1:" + args[1] + "; start the game with http_proxy=http://127.0.0.1:" + args[1]);
			Thread.Sleep(Timeout.Infinite);
		}
		Jugador jugador = new Jugador();
		string linea;
		while((linea = Console.ReadLine()) != null && jugador.Comando(linea)){
		}
	}
}
