// Namespace GoStorage: the storage providers of the document catalogue (ControleArmazenamento).
namespace GoStorage
{
}
