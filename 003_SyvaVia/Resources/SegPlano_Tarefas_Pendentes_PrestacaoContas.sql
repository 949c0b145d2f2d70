-- Tarefas pendentes que dependem da tarefa de prestação de contas informada.
SELECT * FROM ProcSegPlano (nolock) WHERE id_ProcSegPlano_depende = @p_id AND situacao = 0 ORDER BY id_ProcSegPlano;
