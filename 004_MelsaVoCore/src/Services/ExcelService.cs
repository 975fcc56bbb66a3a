/*
 * Wraps one Excel workbook opened through COM interop, so code can read and write cells on a
 * single sheet. OpenExcelFile starts an Excel instance, opens the file and caches the sheet's used
 * range. GetCellValue, SetCellValue and SaveWorkbook all work on those cached objects and throw if
 * nothing is open. CloseExcelFile releases the COM objects in reverse order of acquisition; it
 * runs on reopen, on a failed open and on dispose. Errors inside the calls are written to the
 * console and returned as null or false rather than thrown.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Runtime.InteropServices;

namespace MelsaVo.Core.Services
{
    public class ExcelService : IDisposable
    {
        private Microsoft.Office.Interop.Excel.Application excelApp;
        private Workbook workbook;
        private Worksheet worksheet;
        private Range range;
        private bool disposed = false;

        /// <summary>
        /// IsOpen checks only the workbook and the application, so the cell methods also test range
        /// for null.
        /// </summary>
        public bool IsOpen => workbook != null && excelApp != null;
        public string FilePath { get; private set; }
        public Range CurrentRange => range;

        public bool OpenExcelFile(string filePath, int sheetIndex = 1)
        {
            try
            {
                // Closing first on reopen keeps the previous Excel process and its COM references
                // from being orphaned.
                if (IsOpen)
                {
                    CloseExcelFile();
                }

                excelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(
                    Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                    
                workbook = excelApp.Workbooks.Open(filePath);
                // sheetIndex is 1-based, like Excel's Sheets collection, so the default of 1 picks
                // the first sheet.
                worksheet = (Worksheet)workbook.Sheets[sheetIndex];
                // Later row and column numbers are relative to the used range, not the sheet: if
                // the used area starts at C3, Cells[1, 1] is C3.
                range = worksheet.UsedRange;

                this.FilePath = filePath;
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error opening Excel file: " + ex.Message);
                // Closing here cleans up partial state, such as an Excel instance that started
                // before the file failed to open.
                CloseExcelFile();
                return false;
            }
        }

        public void CloseExcelFile()
        {
            try
            {
                if (range != null)
                {
                    Marshal.ReleaseComObject(range);
                    range = null;
                }

                if (worksheet != null)
                {
                    Marshal.ReleaseComObject(worksheet);
                    worksheet = null;
                }

                if (workbook != null)
                {
                    // Close(false) discards unsaved changes, so call SaveWorkbook first to keep
                    // edits.
                    workbook.Close(false);
                    Marshal.ReleaseComObject(workbook);
                    workbook = null;
                }

                if (excelApp != null)
                {
                    excelApp.Quit();
                    Marshal.ReleaseComObject(excelApp);
                    excelApp = null;
                }

                this.FilePath = null;
                
                // Collecting and then waiting for finalizers lets any leftover runtime wrappers
                // release their references, so the Excel process can exit.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error closing Excel file: " + ex.Message);
            }
        }

        public string GetCellValue(int row, int column)
        {
            if (!IsOpen || range == null)
                throw new InvalidOperationException("No Excel file is currently open");

            try
            {
                Range cell = range.Cells[row, column];
                // Value2 returns the raw value without cell formatting, so a date comes back as
                // its serial number in string form.
                string value = Convert.ToString(cell.Value2);
                Marshal.ReleaseComObject(cell);
                return value;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error reading cell value: " + ex.Message);
                return null;
            }
        }

        public bool SetCellValue(int row, int column, object value)
        {
            if (!IsOpen || range == null)
                throw new InvalidOperationException("No Excel file is currently open");

            try
            {
                Range cell = range.Cells[row, column];
                // The write changes only the open workbook; it is not kept on disk until
                // SaveWorkbook runs.
                cell.Value2 = value;
                Marshal.ReleaseComObject(cell);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error setting cell value: " + ex.Message);
                return false;
            }
        }

        public bool SaveWorkbook()
        {
            if (!IsOpen || workbook == null)
                throw new InvalidOperationException("No Excel file is currently open");

            try
            {
                workbook.Save();
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error saving workbook: " + ex.Message);
                return false;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Both Dispose and the finalizer reach this point, and the disposed flag makes any
                // later call do nothing.
                CloseExcelFile();
                disposed = true;
            }
        }

        ~ExcelService()
        {
            Dispose(false);
        }
    }
}
