/*
 * Checks that the dataset screen's private write step copies a saved unit file onto the simulated
 * unit, and that DeepClone gives an independent copy of a parameter. The first test builds its
 * dataset file from a second load of the same simulation file. It changes five registers there and
 * saves the result to the temp folder. It then invokes WriteDatasetToDevice by reflection on the
 * test's unit, first with a text file that holds no dataset and then with the saved file.
 */
using System.IO;
using System.Reflection;
using HERMES.Interface;
using ValdeMex.Model;
using ValdeMex.ViewModel;
using Xunit;

namespace ValdeMex.Tests
{
    /// <summary>
    /// J13 and J15: a dataset file loaded into the unit, and the copy of a parameter.
    /// </summary>
    public class DatasetTests : Simulation
    {
        [Fact]
        public void WriteDataset_LoadsWritableValues_SkipsProtectedIds_FillsProgress()
        {
            // This is a separate Device from the same file, so writes here leave Dev at its
            // starting values until the dataset is applied, as the check for 120 below shows.
            Device datei = Device.ReadFromFile("KWL_Simulation.xml");
            datei.Parameters[400].WriteToDevice((ushort)222);
            datei.Parameters[92].WriteToDevice((ushort)1999);
            datei.Parameters[94].WriteToDevice("9999000001");
            datei.Parameters[97].WriteToDevice("Aus der Datei");
            datei.Parameters[552].WriteToDevice(5.5f);
            // Reads the values back before saving, so the file carries the written values.
            datei.ReadAllParameterValues(true);
            string pfad = Path.Combine(Path.GetTempPath(), "ValdeMex-Datensatz.xml");
            datei.WriteToFile(pfad);

            string keinDatensatz = Path.Combine(Path.GetTempPath(), "ValdeMex-KeinDatensatz.txt");
            File.WriteAllText(keinDatensatz, "kein Datensatz");

            var p = new ParameterDataset { ProgressMax = 100 };
            // The write step is non-public, so it is reached by reflection; its arguments are the
            // target Device and the file path.
            MethodInfo schreibe = typeof(ParameterDataset).GetMethod("WriteDatasetToDevice", BindingFlags.NonPublic | BindingFlags.Instance);
            // A file that cannot be loaded writes nothing.
            schreibe.Invoke(p, new object[] { Dev, keinDatensatz });
            // Register 400 still holds its starting 120, so the failed load changed nothing.
            Assert.Equal("120", Unit(400));
            schreibe.Invoke(p, new object[] { Dev, pfad });

            // 222 and the name arrive from the file. Registers 92, 94 and 552 keep the unit's own
            // 2026, 2301000123 and 21,3, although the file holds 1999, 9999000001 and 5.5: those
            // IDs are skipped.
            Assert.Equal("222", Unit(400));
            Assert.Equal("Aus der Datei", Unit(97));
            Assert.Equal("2026", Unit(92));
            Assert.Equal("2301000123", Unit(94));
            Assert.Equal("21,3", Unit(552));
            // With ProgressMax 100, the write ends with the progress value at its maximum.
            Assert.Equal(100, p.ProgressValue);
        }

        [Fact]
        public void DeepClone_GivesAnEqualSeparateParameter()
        {
            var p = new ParameterFloat { Name = "Luftmenge", ParaId = 400, Format = "{0}", RawValue = "120", MinValue = 50 };
            p.VisibilityDependencies = new System.Collections.Generic.List<Generic.ParameterVisibilityDependency> { new Generic.ParameterVisibilityDependency { Identifier = "Knx" } };
            // A handler is attached before cloning, and the clone must still be made with the
            // handler in place.
            p.PropertyChanged += (s, e) => { };
            ParameterFloat kopie = p.DeepClone();
            Assert.NotSame(p, kopie);
            Assert.Equal(new object[] { "Luftmenge", (ushort)400, "120", 50f }, new object[] { kopie.Name, kopie.ParaId, kopie.RawValue, kopie.MinValue });
            // The nested dependency is a new object, yet Assert.Equal accepts it as equal to the
            // original.
            Assert.NotSame(p.VisibilityDependencies[0], kopie.VisibilityDependencies[0]);
            Assert.Equal(p.VisibilityDependencies[0], kopie.VisibilityDependencies[0]);
            // Changing the copy's RawValue leaves the original at 120.
            kopie.RawValue = "130";
            Assert.Equal("120", p.RawValue);
        }
    }
}
