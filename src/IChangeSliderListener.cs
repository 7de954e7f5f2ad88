/// <summary>
/// Callback contract for receiving a slider's new value as a float.
/// </summary>
public interface IChangeSliderListener {
    void ChangeSliderValue(float value);
}
