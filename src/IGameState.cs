/// <summary>
/// Contract for anything that can be played and paused through two parameterless calls.
/// </summary>
public interface IGameState {
    
    void play();
    void pause();

}
