/*
 * Carries a certificate file posted from an import form together with its password. Both
 * properties are required, and their labels and the required-field message are looked up by key in
 * the Resource class.
 */
using System.Web;
using ELRALIN.Resources;
using System.ComponentModel.DataAnnotations;
namespace ELRALIN.Model.CentreCertificate
{
    public class CentreCertificateModel
    {
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Resource), Name = "ImportCentreCertificateCertificate")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        public HttpPostedFileBase FileName { get; set; }

        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Resource), Name = "ImportCentreCertificatePassword")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        public string Password { get; set; }
    }
}
