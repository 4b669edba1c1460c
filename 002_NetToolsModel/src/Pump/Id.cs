namespace NetTools.Model.Pump
{
    /**
     * HMI/INCLUDE/ID.H
     */
    public class Id
    {
        /**
         * Client.PumpInfo.1.DeviceName
         */
        public string Name { get; set; }
        /**
         * HMI/CFG/PUMP.H
         * #define PUMP_SERIAL_NUMBER_FILE_NAME_AND_PATH "pumpsn.txt"
         *
         * Long variable
         * Client.PumpInfo.1.PumpSN
         */
        public string PumpSerialNumber { get; set; }
        /**
         * Client.PumpInfo.1.AnybusSN
         */
        public string AnybusSerialNumber { get; set; }
    }
}
