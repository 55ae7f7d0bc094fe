/*
 * Tests job reservation through the HTTP route and through the printer class's own validation.
 * Reserve sends a printer name, a file name and a JSON settings object. An accepted reservation
 * returns a job id whose status is then UPLOAD_WAIT. A refused one lists the rejected setting
 * names in bad_request, with a reason code for each in bad_reason. The direct tests set single
 * properties and read which names Validate refused, in the order it reports them.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using Ptpc.Calsatix;
using Xunit;

namespace SmaPri.Tests
{
    public class ReserveTests : HostTest
    {
        [Fact]
        public void ACheckedReservationWaitsForItsUpload()
        {
            HttpResponseMessage response = Reserve("RICOH_MP_C3004", "a.txt", "{\"copy\":2,\"page_orientation\":\"landscape\",\"page_output_color\":\"monochrome\"}");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            string jobid = JobidOf(response);
            // The status route is called here with no password.
            Assert.Equal("{\"error_code\":\"7000\",\"job_state\":\"UPLOAD_WAIT\"}", Body(Send(HttpMethod.Get, "print/jobs/" + jobid)));
        }

        [Fact]
        public void ASettingThePrinterLacksIsNamed()
        {
            // This model lacks hole punching, and the plain printer refuses 1000 copies, so each
            // refusal names only the offending setting.
            HttpResponseMessage response = Reserve("RICOH_MP_4055", "a.txt", "{\"copy\":1,\"job_hole_punch\":\"left2\"}");
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Equal("{\"bad_reason\":[\"3\"],\"bad_request\":[\"job_hole_punch\"]}", Body(response));

            Assert.Equal("{\"bad_reason\":[\"3\"],\"bad_request\":[\"copy\"]}", Body(Reserve("Plain_Printer", "a.txt", "{\"copy\":1000}")));
        }

        [Fact]
        public void AReservationNeedsAnAllowedPrinterAnApplicationAndAPlainFileName()
        {
            HttpResponseMessage unknown = Reserve("No_Printer", "a.txt", "{}");
            Assert.Equal(HttpStatusCode.InternalServerError, unknown.StatusCode);
            Assert.Equal("{\"error\":\"NOT_FOUND_PRINTER\",\"message\":\"5100\"}", Body(unknown));

            // An allowed printer still needs an application for the file's extension, and there is
            // none for .xyz.
            HttpResponseMessage noApplication = Reserve("Plain_Printer", "a.xyz", "{}");
            Assert.Equal("{\"error\":\"NOT_FOUND_APPLICATION\",\"message\":\"5000\"}", Body(noApplication));

            // A file name with a directory part is refused as a bad filename with status 400.
            HttpResponseMessage path = Reserve("Plain_Printer", "dir/a.txt", "{}");
            Assert.Equal(HttpStatusCode.BadRequest, path.StatusCode);
            Assert.Equal("{\"bad_reason\":[\"2\"],\"bad_request\":[\"filename\"]}", Body(path));
        }

        /// <summary>
        /// Asserts that validation fails and returns the refused property names in ErrorProperty's
        /// order, so tests can compare exact arrays.
        /// </summary>
        private static string[] Refused(RicohPrinter printer)
        {
            Assert.False(printer.Validate());
            return printer.ErrorProperty.ToArray();
        }

        [Fact]
        public void LockedAndSamplePrintNeedAnIdAndADigitPassword()
        {
            // The id "ab,1" passes here, so only the three-digit password is refused; "1234" and
            // "12345678" pass, while a password given with no id is reported against secret_id.
            var locked = new RicohPrinter("RICOH_MP_C3004") { SecretId = "ab,1", SecretPassword = "123" };
            Assert.Equal(new[] { "secret_password" }, Refused(locked));
            Assert.Equal(new[] { "secret_id" }, Refused(new RicohPrinter("RICOH_MP_C3004") { SecretPassword = "1234" }));
            Assert.True(new RicohPrinter("RICOH_MP_C3004") { SecretId = "user1", SecretPassword = "12345678" }.Validate());

            // A sample-print value other than "on" is refused, and sample print without an id also
            // refuses secret_id; with "on" and an id the printer validates.
            Assert.Equal(new[] { "ric_print_sample", "secret_id" }, Refused(new RicohPrinter("RICOH_MP_C3004") { RicPrintSample = "maybe" }));
            Assert.True(new RicohPrinter("RICOH_MP_C3004") { RicPrintSample = "on", SecretId = "user1" }.Validate());
            Assert.Equal(new[] { "secret_id" }, Refused(new RicohPrinter("RICOH_MP_C3004") { SecretId = "too-long-id" }));

            // first is validated only after another instance, so the test checks that one
            // printer's validation does not carry over to the next.
            var first = new RicohPrinter("RICOH_MP_C3004") { SecretId = "user1", SecretPassword = "1234" };
            Assert.True(new RicohPrinter("RICOH_MP_4055").Validate());
            Assert.True(first.Validate());
        }

        [Fact]
        public void LoginNamesAreMeasuredInShiftJisBytes()
        {
            // U+3042 takes two bytes in Shift_JIS, so 64 copies are 128 bytes and pass, while 65
            // copies are 130 bytes and are refused.
            Assert.True(new RicohPrinter("RICOH_MP_C3004") { LoginUserName = new string('\u3042', 64), LoginPassword = "pw" }.Validate());
            Assert.Equal(new[] { "login_user_name" }, Refused(new RicohPrinter("RICOH_MP_C3004") { LoginUserName = new string('\u3042', 65) }));
        }

        [Fact]
        public void PagesPerSheetAndOptionsMustBeOnesThePrinterKeeps()
        {
            // Four pages per sheet with its direction and border options passes, while 3 and 9 are
            // refused; several bad values are reported together in the order shown, and the second
            // model refuses color output.
            Assert.True(new RicohPrinter("RICOH_MP_C3004") { PagePerSheet = 4, PresentationDirection = "bottomLeft", AggregateBorder = "on" }.Validate());
            Assert.Equal(new[] { "page_per_sheet" }, Refused(new RicohPrinter("RICOH_MP_C3004") { PagePerSheet = 9 }));
            Assert.Equal(new[] { "page_per_sheet" }, Refused(new RicohPrinter("RICOH_MP_C3004") { PagePerSheet = 3 }));
            Assert.Equal(new[] { "page_orientation", "page_media_size", "job_input_bin" },
                Refused(new RicohPrinter("RICOH_MP_C3004") { PageOrientation = "sideways", PageMediaSize = "isoA9", JobInputBin = "tray9" }));
            Assert.Equal(new[] { "page_output_color" }, Refused(new RicohPrinter("RICOH_MP_4055") { PageOutputColor = "color" }));
        }
    }
}
