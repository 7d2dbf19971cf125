/*
 * Stores uploaded documents under the DocRootPath setting and keeps their rows through
 * DocRepository. save builds the folder from the document type via UtilDoc and stores the relative
 * path in nomfic. getMemoryStream and deleteDoc join that path back onto the root. A deleted file
 * is moved into a .poubelle folder under a new Guid name rather than being erased.
 */
using Locations_api.Models.Document;
using Locations_api.Repositories.DocRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.DocServices;

//used for service endpoint in body transfer
public class DocDto
{
    public int idtypdoc { set; get; }
    /// <summary>
    /// save reads this file, so it must be set for that call.
    /// </summary>
    public IFormFile? file { set; get; }
    public DateTime date { set; get; }
    public int idfacture { set; get; }
    public int iddoc { set; get; }
    public int idlocataire { set; get; }
    public int idlocation { set; get; }
    public int idemprunt { set; get; }
    /// <summary>
    /// When set, it replaces the uploaded file's base name while the upload's extension is kept.
    /// </summary>
    public string? filename { set; get; }
    public int iddocversion { set; get; }
    public string? description { set; get; }
}

[Service]
public class DocService
{
    private readonly DocRepository docRepository;
    private readonly IConfiguration configuration;

    public DocService(DocRepository docRepository, IConfiguration configuration)
    {
        this.docRepository = docRepository;
        this.configuration = configuration;
    }

    public Doc get(int idDoc)
    {
        return docRepository.getObject(idDoc);
    }

    public MemoryStream getMemoryStream(int iddoc)
    {
        var DocRootPath = configuration.GetValue<string>("DocRootPath");
        var doc = docRepository.getObject(iddoc);
        // Returns null both when no row exists and when the file is missing on disk.
        if (doc == null)
        {
            return null;
        }

        // Only the loaded object's nomfic becomes the absolute path here; the stored row is not
        // changed.
        doc.nomfic = DocRootPath + "/" + doc.nomfic;
        if (!File.Exists(doc.nomfic))
        {
            return null;
        }

        MemoryStream stream = new MemoryStream();
        using (var fileStream = new FileStream(doc.nomfic, FileMode.Open))
        {
            // CopyTo leaves the stream's position at its end, so a caller must rewind it before
            // reading.
            fileStream.CopyTo(stream);
        }

        return stream;
    }

    public int save(DocDto docDto)
    {
        UtilDoc utilDoc = new UtilDoc();

        string strPath = utilDoc.getPath(docDto.idtypdoc, docDto.idlocation,
            docDto.idlocataire) + "/";

        // With filename "bail" and upload "scan.pdf", the name is "bail.pdf"; with a null or empty
        // filename it is "scan.pdf". GetFileName drops any directory part.
        string strFileName = Path.GetFileName(docDto.filename != "" && docDto.filename != null
            ? docDto.filename + Path.GetExtension(docDto.file.FileName)
            : docDto.file.FileName);

        var DocRootPath = configuration.GetValue<string>("DocRootPath");
        if (!Directory.Exists(DocRootPath + "/" + strPath))
        {
            Directory.CreateDirectory(DocRootPath + "/" + strPath);
        }

        // nomfic keeps the path relative to DocRootPath; an iddoc of 0 is mapped to the type's
        // default.
        Doc doc = new Doc()
        {
            iddoc = docDto.iddoc == 0 ? default : docDto.iddoc,
            idtypdoc = docDto.idtypdoc,
            idlocation = docDto.idlocation,
            idlocataire = docDto.idlocataire,
            iddocversion = docDto.iddocversion,
            nomfic = strPath + strFileName,
            description = docDto.description,
            dtajout = DateTime.Now,
            dtdoc = docDto.date
        };

        using Stream stream = File.Create(DocRootPath + "/" + strPath + strFileName);
        // File.Create has already replaced any file of the same name, and the bytes are written
        // before the row is saved.
        docDto.file.CopyTo(stream);
        stream.Close();

        // Returns the id of the saved row.
        return docRepository.saveWithSequenceOrUpdate(doc).iddoc;
    }


    public void deleteDoc(int iddoc, int dropfile)
    {
        var DocRootPath = configuration.GetValue<string>("DocRootPath");
        var doc = this.get(iddoc);

        if (doc != null)
        {
            // The file is moved only when nomfic is not empty, the file exists and dropfile is 1.
            // The row is deleted in every case where it was found.
            if (doc.nomfic != "" && File.Exists(DocRootPath + "/" + doc.nomfic) && dropfile == 1)
            {
                //delete file physically
                if (!File.Exists(DocRootPath + "/.poubelle"))
                {
                    //creation répertoire poubelle
                    Directory.CreateDirectory(DocRootPath + "/.poubelle");
                }

                //move document to trash repository, renamed with a Guid
                string fic = Path.GetFileName(DocRootPath + "/" + doc.nomfic);
                Guid guid = Guid.NewGuid();
                string ext = Path.GetExtension(DocRootPath + "/" + doc.nomfic);
                // For example, "x/bail.pdf" becomes ".poubelle/<new guid>.pdf" under the root,
                // with only the extension kept.
                File.Move(DocRootPath + "/" + doc.nomfic, DocRootPath + "/.poubelle/" + guid.ToString() + ext);
            }

            //delete table row
            docRepository.delete(iddoc);
        }
    }
}
