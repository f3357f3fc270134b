/// <summary>
/// Wrong piano keys counted in the current piano game.
/// </summary>
public class PianoErrors {

	public static int errors = 0;
}
