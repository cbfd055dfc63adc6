// Stand-in for Volo.Abp.Ddd.Application(.Contracts) (not served here): the DTO shapes and the CRUD
// service contract that the menu items page and its base page use.
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;

namespace Volo.Abp.Application.Dtos
{
    public interface IEntityDto<TKey>
    {
        TKey Id { get; set; }
    }

    public class PagedAndSortedResultRequestDto
    {
        public int MaxResultCount { get; set; } = 10;

        public string Sorting { get; set; }
    }

    public class PagedResultDto<T>
    {
        public List<T> Items { get; set; } = new();
    }
}

namespace Volo.Abp.Application.Services
{
    public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput, in TCreateInput, in TUpdateInput>
    {
        Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input);

        Task<TEntityDto> CreateAsync(TCreateInput input);

        Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input);

        Task DeleteAsync(TKey id);
    }
}
