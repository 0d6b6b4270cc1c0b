namespace Torrozo.Core.RT.SCCore
{
    /// <summary>
    /// The barcode settings of lots and recipes.
    /// </summary>
    public class BarcodeConfigValue
    {
        public bool EnableBarcode { get; set; }

        public bool EnableSelectRecipeInAutoRun { get; set; }

        public int MaxLotInputBarcodeLength { get; set; }

        public int MaxLotBarcodeCount { get; set; }

        public int MaxRecipeInputBarcodeLength { get; set; }
    }
}
