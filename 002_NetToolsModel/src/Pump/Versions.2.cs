namespace NetTools.Model.Pump
{
  public class Versions
  {
    public string HmiBootloader       { get; set; }
    public string HmiApplication      { get; set; }
    public string MainBoardBootloader { get; set; }
    public string MainBoardApplication{ get; set; }
    public string IoBoardBootloader   { get; set; }
    public string IoBoardApplication  { get; set; }
    public string Anybus              { get; set; }
  }
}
