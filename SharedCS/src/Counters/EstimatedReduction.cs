/*
 * Maps each supported file type to a fixed whole-number percentage. ScanStateCountersBase passes
 * that percentage to the type's OptTypeCounter, which uses it to scale the optimizable byte total
 * into an estimated reclaim. Unknown, and any enum value that has no case here, yield 0, so such
 * files add nothing to the estimate.
 */
namespace SharedCS.Counters
{
    public class EstimatedReduction : IEstimatedReduction
    {
        /// <summary>
        /// These are percentages. OptTypeCounter multiplies the optimizable bytes by the value and
        /// divides by 100, so 66 turns 1000 bytes into 660.
        /// </summary>
        private const int PercentageReductionPowerPoint = 66;
        private const int PercentageReductionWord = 65;
        private const int PercentageReductionExcel = 64;
        private const int PercentageReductionPDF = 66;
        private const int PercentageReductionJPEG = 61;
        private const int PercentageReductionZip = 4;
        private const int PercentageReductionPNG = 57;
        private const int PercentageReductionTIFF = 22;

        public int GetPercentageReduction(SupportedFileType.Type fileType)
        {
            switch (fileType)
            {
                case SupportedFileType.Type.PowerPoint:
                    return PercentageReductionPowerPoint;
                case SupportedFileType.Type.Word:
                    return PercentageReductionWord;
                case SupportedFileType.Type.Excel:
                    return PercentageReductionExcel;
                case SupportedFileType.Type.PDF:
                    return PercentageReductionPDF;
                case SupportedFileType.Type.JPEG:
                    return PercentageReductionJPEG;
                case SupportedFileType.Type.ZIP:
                    return PercentageReductionZip;
                case SupportedFileType.Type.PNG:
                    return PercentageReductionPNG;
                case SupportedFileType.Type.TIFF:
                    return PercentageReductionTIFF;
                case SupportedFileType.Type.Unknown:
                    //Zero reduction for skipped file types
                    return 0;
            }

            // Reached for any enum value that has no case above, giving the same zero estimate as
            // Unknown.
            return 0;
        }
    }
}
