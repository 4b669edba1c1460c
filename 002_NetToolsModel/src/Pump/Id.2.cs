namespace NetTools.Model.Pump
{
  public class Id
  {
    public string Name                { get; set; }
    public string PumpSerialNumber    { get; set; }
    public string AnybusSerialNumber  { get; set; }
  }
}
