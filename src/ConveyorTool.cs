/// <summary>
/// Singleton holding a conveyor speed that DeviceBase reads for water devices.
/// </summary>
public class ConveyorTool : MonoSingleton<ConveyorTool>
{
    [FieldName("传送带速度")] public float Speed;
}
