/*
 * Runs the MDBtoCSV program's entry point with given arguments and checks what it prints and
 * writes. One test converts sample.mdb twice into a new temporary directory, expecting the table
 * list on the console, one CSV per table, and each file holding its rows twice, so a second run
 * appends. The other checks the usage text for a single argument.
 */
using System.Reflection;
using Xunit;

namespace MDBtoCSB.Tests
{
    public class ProgramTests
    {
        private static string Run(params string[] args)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            Assembly.Load("MDBtoCSV").EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }

        [Fact]
        public void AppendsTheRowsOfEveryUserTable()
        {
            string directory = Directory.CreateTempSubdirectory().FullName;
            // Output of this first run is discarded; only the files it writes matter.
            Run("sample.mdb", directory);
            string output = Run("sample.mdb", directory);

            Assert.Equal("TablesFound:\nCustomers\nTablesFound:\nOrder Details\nTablesFound:\nEmpty\n", output);
            Assert.Equal(new[] { "Customers.csv", "Empty.csv", "Order Details.csv" },
                Directory.GetFiles(directory).Select(Path.GetFileName).Order());
            string customers = "1;Ada Lovelace;London;12.5;03/01/2024 00:00:00;1;\"first; customer\";\n"
                + "2;Blaise Pascal; ;-3.25;12/31/2023 14:30:00;0; ;\n"
                + "3;Émilie du Châtelet; ;0; ;1;\"line one\nline two\";\n";
            string orders = "10;Tea;2;3.5000;\n11;Coffee;1;4.2500;\n";
            // Doubled because both runs appended the same rows.
            Assert.Equal(customers + customers, Read("Customers.csv"));
            Assert.Equal(orders + orders, Read("Order Details.csv"));
            Assert.Equal("", Read("Empty.csv"));

            string Read(string name) => File.ReadAllText(Path.Combine(directory, name));
        }

        [Fact]
        public void PrintsItsUsageWithOneArgument()
        {
            Assert.Equal("Not enouth arguments passed example : MDBtoCSv.exe srcMDB dstDirectory\n", Run("sample.mdb"));
        }
    }
}
