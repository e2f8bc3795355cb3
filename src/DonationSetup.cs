/*
 * Keeps donation setup keys as whole numbers, one per line in a text file under the application
 * base directory, and exposes them through IDonationSetup. Reading takes the highest key, adding
 * appends the highest plus one, and updating only checks that the current key is still on file.
 * Each operation runs through Run, so any exception comes back as an error Result carrying the
 * file path instead of being thrown, including one from a line that does not parse as a number.
 */
using System;
using System.IO;
using System.Linq;

using Welririx.Core;

namespace Welririx.Billing
{
    /// <summary>
    /// IDonationSetup
    /// </summary>
    public interface IDonationSetup
    {
        long DonationSetupKey { get; }

        Result GetDonationSetup();

        Result Add();

        Result Update();
    }

    /// <summary>
    /// The donation setup records, one key a line in App_Data/DonationSetup.txt.
    /// </summary>
    public class DonationSetup : IDonationSetup
    {
        private static readonly string m_DataFile = Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, "App_Data", "DonationSetup.txt");

        public long DonationSetupKey { get; private set; }

        public Result GetDonationSetup()
        {
            // With no file or an empty one, DefaultIfEmpty makes the key 0.
            return Run(() => DonationSetupKey = ReadKeys().DefaultIfEmpty().Max());
        }

        public Result Add()
        {
            return Run(() =>
            {
                // For keys 1 and 2 the new key is 3, and with none it is 1.
                long key = ReadKeys().DefaultIfEmpty().Max() + 1;
                Directory.CreateDirectory(Path.GetDirectoryName(m_DataFile));
                File.AppendAllText(m_DataFile, key + Environment.NewLine);
                DonationSetupKey = key;
            });
        }

        public Result Update()
        {
            return Run(() =>
            {
                // Nothing is written here, so a key still on file leaves the file unchanged.
                if (!ReadKeys().Contains(DonationSetupKey))
                {
                    throw new InvalidDataException("Donation setup " + DonationSetupKey + " is not on file.");
                }
            });
        }

        private static long[] ReadKeys()
        {
            return File.Exists(m_DataFile) ? File.ReadAllLines(m_DataFile).Select(Int64.Parse).ToArray() : new long[0];
        }

        private Result Run(Action action)
        {
            try
            {
                action();
                return Result.Success;
            }
            catch (Exception ex)
            {
                return new Result(this, 0L, ResultSeverity.ERROR, m_DataFile + ": " + ex.Message);
            }
        }
    }
}
