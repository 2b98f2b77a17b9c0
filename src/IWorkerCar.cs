/// <summary>
/// Empty interface: nothing is required of types implementing it.
/// </summary>
public interface IWorkerCar
{
}
